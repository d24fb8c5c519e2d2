/*
 * Sends a blueprint craft request from the view to the gear sub-controller, passing targetGid and
 * feederGids exactly as received, with no checks in this handler.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBlueprintCraftRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBlueprintCraftRequestedData)myEventData;

            var gearAI = context.Ai.GetAISubController<GearGardenAISubController>();
            gearAI.CraftBlueprint(eventData.targetGid, eventData.feederGids);
        }
    }
}
