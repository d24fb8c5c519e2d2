using UnityEngine;
using UnityEngine.Events;

namespace Miraren
{
    /// <summary>
    /// A world object the player can touch through its 2D collider: a press, a release and a
    /// click (press and release on it) reach their listeners while it is interactable.
    /// </summary>
    public class SelectableObject : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();
        public bool IsInteractable { get; private set; } = true;
        bool isPressed;

        public void SetIsInteractable(bool isInteractable)
        {
            IsInteractable = isInteractable;
            if (!isInteractable)
            {
                isPressed = false;
            }
        }

        public Collider2D GetCollider() => GetComponent<Collider2D>();

        /// <summary>
        /// The touch area's size: the box collider's size, or zero without one.
        /// </summary>
        public Vector2 GetSize()
        {
            BoxCollider2D box = GetComponent<BoxCollider2D>();
            return box != null ? box.size : Vector2.zero;
        }

        public void OnPointerDown()
        {
            if (!IsInteractable || !enabled)
            {
                return;
            }
            isPressed = true;
            onPress.Invoke();
        }

        public void OnPointerUp()
        {
            if (!isPressed)
            {
                return;
            }
            isPressed = false;
            onRelease.Invoke();
            if (IsInteractable && enabled)
            {
                onClick.Invoke();
            }
        }
    }
}
