/*
 * Forwards an auto-upgrade purchase request from the view to PurchaseAutoUpgrade on the floor
 * sub-controller, which is called with no arguments.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventAutoUpgradeRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventAutoUpgradeRequestedData)myEventData;
            var floorAI = context.Ai.GetAISubController<FloorAISubController>();
            floorAI.PurchaseAutoUpgrade();
        }
    }
}
