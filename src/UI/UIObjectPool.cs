/*
 * Hands out copies of one prefab kept under this object, so repeated UI items reuse GameObjects
 * instead of being made each time. A copy sits in at most one of two lists: used from Get until it
 * is released, and free after that. Get takes the most recently freed copy, or makes a new one
 * tagged with a GameObjectPoolChild that points back here. Release and ReleaseAll deactivate
 * copies and put them back under the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Copies of one prefab under this object, reused: Get activates a free copy (making one if none is free),
    /// ReleaseAll frees them all.
    /// </summary>
    public partial class UIObjectPool : MonoBehaviour
    {
        public GameObject prefab;

        readonly List<GameObject> used = new List<GameObject>();
        readonly List<GameObject> free = new List<GameObject>();

        public GameObject Get()
        {
            GameObject obj;
            if (free.Count > 0)
            {
                obj = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            }
            else
            {
                // With no prefab assigned, an empty GameObject named after the pool plus "Item" is
                // made, so Get<T> then adds the component it asks for.
                obj = prefab != null ? Instantiate(prefab, transform) : new GameObject(name + "Item");
                obj.transform.SetParent(transform, false);
                obj.AddComponent<GameObjectPoolChild>().pool = this;
            }
            // Moving the copy to the last sibling places a reused copy after the ones already out,
            // in the order Get was called.
            obj.transform.SetAsLastSibling();
            obj.SetActive(true);
            used.Add(obj);
            return obj;
        }

        public T Get<T>() where T : Component
        {
            GameObject obj = Get();
            return obj.GetComponent<T>() ?? obj.AddComponent<T>();
        }

        public List<T> GetActiveObjects<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (GameObject obj in used)
            {
                // Destroyed and inactive entries are skipped, so the result can be shorter than
                // the number of copies out.
                T component = obj != null && obj.activeSelf ? obj.GetComponent<T>() : null;
                if (component != null)
                    result.Add(component);
            }
            return result;
        }

        /// <summary>
        /// Frees one copy taken from this pool; other objects are left alone.
        /// </summary>
        public void Release(Component obj)
        {
            // Objects not in used return here untouched, and so does a second release of the same
            // copy.
            if (obj == null || !used.Remove(obj.gameObject)) return;
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(transform, false);
            free.Add(obj.gameObject);
        }

        public void ReleaseAll()
        {
            foreach (GameObject obj in used)
            {
                // A destroyed copy is dropped rather than returned to free. Used is cleared only
                // after the loop because the list must not change during the foreach.
                if (obj != null)
                {
                    obj.SetActive(false);
                    obj.transform.SetParent(transform, false);
                    free.Add(obj);
                }
            }
            used.Clear();
        }
    }
}
