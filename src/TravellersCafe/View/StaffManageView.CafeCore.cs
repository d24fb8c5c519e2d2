namespace Miraren.TravellersCafe.View
{
    public partial class StaffManageView
    {
        /// <summary>
        /// Scrolls the list to the staff's line and returns the staff's cell; null while that cell is not made yet
        /// (or the staff is not listed).
        /// </summary>
        public StaffManageCellView ScrollTo(string staffId)
        {
            int dataIndex = scroller?.StaffIds?.IndexOf(staffId) ?? -1;
            if (dataIndex < 0 || !scroller.GetIndexByDataIndex(dataIndex, out int lineIndex, out int cellIndex))
            {
                return null;
            }
            scroller.scroller.JumpToDataIndex(lineIndex);
            DelayLineCellView lineView = scroller.scroller.GetActiveCellView(lineIndex) as DelayLineCellView;
            return lineView?.GetCellView<StaffManageCellView>(cellIndex);
        }
    }
}
