using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One staff in the staff list.
    /// </summary>
    public class StaffManageCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
    {
    }
}
