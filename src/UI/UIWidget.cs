using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A point in the UI where other objects are placed.
    /// </summary>
    public class UIAnchor : MonoBehaviour
    {
        public SkyAssetPrefab prefab { get; private set; }

        public bool hasChild => transform.childCount > 0;

        public Transform child => hasChild ? transform.GetChild(0) : null;

        /// <summary>
        /// The prefab the anchor's child is made from.
        /// </summary>
        public void SetPrefab(SkyAssetPrefab prefab)
        {
            this.prefab = prefab;
        }

        public T GetChild<T>() where T : Component
        {
            return hasChild ? child.GetComponent<T>() : null;
        }

        /// <summary>
        /// Takes the child off the anchor at once and destroys it.
        /// </summary>
        public void RemoveChild()
        {
            if (hasChild)
            {
                Transform removed = child;
                removed.SetParent(null, false);
                Destroy(removed.gameObject);
            }
        }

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
