/*
 * A scroller cell for one staff. It fills its info from the staff id and reports that id through
 * onStaffSelected when its button is tapped.
 */
using System;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One staff in the staff list.
    /// </summary>
    public class StaffManageCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
    {
        public UnitInfo staffInfo;
        public Miraren.UI.UIButton button;

        public string StaffId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string staffId)
        {
            StaffId = staffId;
            staffInfo?.Initialize(game, gameView, staffId);
            // Cells are recycled, so old listeners are removed first; otherwise a reused cell
            // would fire once for every earlier setup.
            button?.onClick.RemoveAllListeners();
            button?.onClick.AddListener(() => onStaffSelected?.Invoke(StaffId));
        }

        public Action<string> onStaffSelected;
    }
}
