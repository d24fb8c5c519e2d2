using System.Collections.Generic;
using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// Leaves exactly count objects in use, taking more from the pool or releasing the extra
        /// ones, and returns those in use.
        /// </summary>
        public List<GameObject> GetAndReleaseRemaining(int count)
        {
            while (used.Count < count)
            {
                Get();
            }
            while (used.Count > count)
            {
                GameObject obj = used[used.Count - 1];
                used.RemoveAt(used.Count - 1);
                obj.SetActive(false);
                obj.transform.SetParent(transform, false);
                free.Add(obj);
            }
            return new List<GameObject>(used);
        }
    }
}
