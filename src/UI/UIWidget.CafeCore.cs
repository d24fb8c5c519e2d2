using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class UIAnchor
    {
        /// <summary>
        /// Where the anchor's child objects go: the anchor itself.
        /// </summary>
        public Transform GetContrainerTransform()
        {
            return transform;
        }
    }
}
