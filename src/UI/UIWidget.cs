using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A point in the UI where other objects are placed.
    /// </summary>
    public class UIAnchor : MonoBehaviour
    {
        /// <summary>
        /// The T on this anchor's first child, or a new child holding a T.
        /// </summary>
        public T AddOrGetChild<T>() where T : Component
        {
            if (transform.childCount > 0)
            {
                T found = transform.GetChild(0).GetComponent<T>();
                if (found != null)
                    return found;
            }
            GameObject child = new GameObject(typeof(T).Name);
            child.transform.SetParent(transform, false);
            return child.AddComponent<T>();
        }
    }

    /// <summary>
    /// A piece of UI that is displayed and hidden as a whole.
    /// </summary>
    public class UIWidget : MonoBehaviour
    {
        public bool IsDisplayed { get; private set; }

        public void Display()
        {
            IsDisplayed = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            IsDisplayed = false;
            gameObject.SetActive(false);
        }

        public void SetDisplay(bool isDisplay)
        {
            if (isDisplay)
            {
                Display();
            }
            else
            {
                Hide();
            }
        }
    }
}
