using UnityEngine;

namespace Miraren.UI
{


    /// <summary>
    /// A piece of UI that is displayed and hidden as a whole.
    /// </summary>
    public partial class UIWidget : MonoBehaviour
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

        /// <summary>
        /// Hides without the hide animation.
        /// </summary>
        public void HideInstant()
        {
            Hide();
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

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A point in the UI where other objects are placed.
    /// </summary>
    public partial class UIAnchor : MonoBehaviour
    {
        public SkyAssetPrefab prefab { get; private set; }

        /// <summary>
        /// The child the anchor placed itself, while it holds it: the only one it removes; the other children its object
        /// holds (a prefab's own parts, a pool's copies) stay.
        /// </summary>
        Transform placedChild;

        Transform placed => placedChild != null && placedChild.parent == transform ? placedChild : null;

        public bool hasChild => child != null;

        public Transform child => placed != null ? placed : transform.childCount > 0 ? transform.GetChild(0) : null;
        public bool IsHaveChild => hasChild;

        /// <summary>
        /// The prefab the anchor's child is made from; a new prefab replaces the child made from the old one.
        /// </summary>
        public void SetPrefab(SkyAssetPrefab prefab)
        {
            if (prefab != this.prefab)
                RemoveChild();
            this.prefab = prefab;
        }

        public T GetChild<T>() where T : Component
        {
            return hasChild ? child.GetComponent<T>() : null;
        }

        /// <summary>
        /// Places an instance of the prefab here unless a child is already placed.
        /// </summary>
        public Transform AddChild()
        {
            if (!hasChild && prefab != null)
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
            newChild.SetParent(transform, false);
            placedChild = newChild;
        }

        /// <summary>
        /// Takes the child off the anchor at once and destroys it.
        /// </summary>
        public void RemoveChild()
        {
            if (placed != null)
            {
                Transform removed = placed;
                removed.SetParent(null, false);
                Destroy(removed.gameObject);
            }
        }

        public void AddOrRemoveChild(bool add)
        {
            if (add)
                AddChild();
            else
                RemoveChild();
        }

        public void Unload()
        {
            RemoveChild();
            prefab = null;
        }

        /// <summary>
        /// The T on this anchor's child (a copy of the prefab when none is placed), or a new child holding a T.
        /// </summary>
        public T AddOrGetChild<T>() where T : Component
        {
            AddChild();
            T found = GetChild<T>();
            if (found != null)
                return found;
            found = new GameObject(typeof(T).Name).AddComponent<T>();
            AddChild(found.transform);
            return found;
        }
    }
}
