using UnityEngine;

namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// The rect the copies in use are shown in (the pool's own while it is active), or null.
        /// </summary>
        public RectTransform activeTransform => GetActiveParent() as RectTransform;
    }
}
