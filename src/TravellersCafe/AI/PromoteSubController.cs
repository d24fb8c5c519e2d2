namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Promoting the cafe: each promote fills the bar that queues a guest.
    /// </summary>
    public class PromoteSubController : CoreGameAISubController
    {
        public void Promote(int curPromoteValue, bool isManual) => PromoteSubControllerExtension.Promote(context, curPromoteValue, isManual);
    }
}
