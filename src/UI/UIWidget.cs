using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A point in the UI where other objects are placed.
    /// </summary>
    public class UIAnchor : MonoBehaviour
    {
        public SkyAssetPrefab prefab;

        /// <summary>
        /// The object placed on this anchor, or null.
        /// </summary>
        public Transform child { get; private set; }

        public bool hasChild => child != null;

        /// <summary>
        /// The T on this anchor's child, or a new child holding a T.
        /// </summary>
        public T AddOrGetChild<T>() where T : Component
        {
            T found = GetChild<T>();
            if (found != null)
                return found;
            found = new GameObject(typeof(T).Name).AddComponent<T>();
            AddChild(found.transform);
            return found;
        }

        public T GetChild<T>() where T : Component
        {
            return child != null ? child.GetComponent<T>() : null;
        }

        /// <summary>
        /// Places an instance of the prefab here unless a child is already placed.
        /// </summary>
        public Transform AddChild()
        {
            if (child == null && prefab != null)
                AddChild(prefab.Instantiate().transform);
            return child;
        }

        /// <summary>
        /// Places this object here in place of the current child.
        /// </summary>
        public void AddChild(Transform newChild)
        {
            if (child != newChild)
                RemoveChild();
            child = newChild;
            child.SetParent(transform, false);
        }

        public void RemoveChild()
        {
            if (child != null)
                Destroy(child.gameObject);
            child = null;
        }

        public void AddOrRemoveChild(bool add)
        {
            if (add)
                AddChild();
            else
                RemoveChild();
        }

        /// <summary>
        /// A new prefab replaces the child made from the old one.
        /// </summary>
        public void SetPrefab(SkyAssetPrefab newPrefab)
        {
            if (newPrefab != prefab)
                RemoveChild();
            prefab = newPrefab;
        }

        public void Unload()
        {
            RemoveChild();
            prefab = null;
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
