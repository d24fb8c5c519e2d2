namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The icebreaker staff's icon.
    /// </summary>
    public class UnitViewCompStaffIcebreaker : UnitViewCompUIIcon
    {
    }
}
