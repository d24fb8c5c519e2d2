namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A line of the staff list (StaffManageScroller).
    /// </summary>
    public class StaffManageLineCellView : DelayLineCellView
    {
    }
}
