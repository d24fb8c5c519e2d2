using System.Collections.Generic;
using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// Exactly count copies in use, in order: the ones already in use first, then new ones; the rest are freed.
        /// </summary>
        public List<T> GetAndReleaseRemaining<T>(int count) where T : Component
        {
            List<T> active = GetActiveObjects<T>();
            while (active.Count > count)
            {
                Release(active[active.Count - 1]);
                active.RemoveAt(active.Count - 1);
            }
            while (active.Count < count)
            {
                active.Add(Get<T>());
            }
            return active;
        }

        /// <summary>
        /// The index-th copy in use, or null.
        /// </summary>
        public T GetActiveObject<T>(int index) where T : Component
        {
            List<T> active = GetActiveObjects<T>();
            return index >= 0 && index < active.Count ? active[index] : null;
        }

        /// <summary>
        /// Where the copies in use are shown: the pool itself while it is active, else null.
        /// </summary>
        public Transform GetActiveParent()
        {
            return gameObject.activeInHierarchy ? transform : null;
        }
    }
}
