// Stand-in for the Unity engine's UI event system (UnityEngine.EventSystems): the UI component base, the current event system and pointer event data.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The event system enabled last; null once it is disabled.</summary>
        public static EventSystem current { get; private set; }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }

    /// <summary>Marks a camera whose 2D colliders receive pointer events; physics queries are plain in the stand-in.</summary>
    public class Physics2DRaycaster : UIBehaviour
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;

        public bool isValid { get { return gameObject != null; } }
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
