using UnityEngine;

namespace Miraren.UI.MetaUI
{
    public partial class TooltipSubView
    {
        /// <summary>
        /// An empty tooltip in the default look at the anchor, for its opener to fill; a tap closes it.
        /// </summary>
        public UITooltip OpenTooltip(Transform anchor)
        {
            GameObject tooltipObject = OpenTooltip(anchor, defaultTooltipPrefab, true);
            UITooltip tooltip = tooltipObject.GetComponent<UITooltip>() ?? tooltipObject.AddComponent<UITooltip>();
            tooltip.SubView = this;
            return tooltip;
        }
    }
}
