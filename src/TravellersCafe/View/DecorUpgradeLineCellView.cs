namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A line of a room's decor upgrade list (DecorUpgradeRoomScroller).
    /// </summary>
    public class DecorUpgradeLineCellView : DelayLineCellView
    {
    }
}
