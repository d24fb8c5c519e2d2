using EnhancedUI.EnhancedScroller;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A line of the bread list: one anchor per bread cell.
    /// </summary>
    public class BreadLineCellView : EnhancedScrollerCellView
    {
        public UIAnchor[] anchorCellViews;
    }
}
