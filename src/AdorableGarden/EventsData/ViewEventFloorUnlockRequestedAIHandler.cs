/*
 * Unlocks a floor by passing its id to ConsumeCostUnlockFloor on the floor sub-controller, with no
 * checks made in this handler.
 */
using Miraren.AdorableGarden.AI;
namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventFloorUnlockRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventFloorUnlockRequestedData)myEventData;
            var floorAI = context.Ai.GetAISubController<FloorAISubController>();
            floorAI.ConsumeCostUnlockFloor(eventData.floorId);
        }
    }
}
