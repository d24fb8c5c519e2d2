using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// How many copies are taken from the pool now.
        /// </summary>
        public int inUseCount => used.Count;

        /// <summary>
        /// The index-th copy in use (in the order taken), or null for an index outside
        /// 0..inUseCount-1.
        /// </summary>
        public T GetActiveObject<T>(int index) where T : Component
        {
            if (index < 0 || index >= used.Count || used[index] == null)
            {
                return null;
            }
            return used[index].GetComponent<T>();
        }
    }
}
