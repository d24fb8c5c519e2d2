using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// The index-th copy in use, as an object; null when there is none.
        /// </summary>
        public GameObject GetActiveObject(int index)
        {
            return GetActiveObject<Transform>(index)?.gameObject;
        }
    }
}
