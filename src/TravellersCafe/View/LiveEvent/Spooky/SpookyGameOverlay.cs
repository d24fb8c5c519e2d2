using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;

namespace Miraren.TravellersCafe.View.LiveEvent.Spooky
{
    /// <summary>
    /// The spooky guest's game: the plane catching game on the spooky event's prefab (ghosts).
    /// </summary>
    public class SpookyGameOverlay : SpecialGuestPlaneFoxOverlay
    {
    }
}
