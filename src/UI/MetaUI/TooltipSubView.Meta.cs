using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class TooltipSubView
    {
        /// <summary>
        /// A simple title-and-text tooltip at the anchor, in the default look; a tap closes it.
        /// </summary>
        public GameObject OpenTooltip(Transform anchor, string title, string desc)
        {
            return OpenTooltip(anchor, title, desc, true);
        }
    }
}
