using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;

namespace Miraren.TravellersCafe.View.LiveEvent.Easter
{
    /// <summary>
    /// The easter guest's game: the plane catching game on the easter event's prefab.
    /// </summary>
    public class EasterGameOverlay : SpecialGuestPlaneFoxOverlay
    {
    }
}
