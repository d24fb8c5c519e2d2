/*
 * Levels up a floor by asking the floor sub-controller to consume the cost for the given floor id
 * and level delta; this handler checks nothing itself.
 */
using Miraren.AdorableGarden.AI;
namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventFloorLevelUpRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventFloorLevelUpRequestedData)myEventData;
            var floorAI = context.Ai.GetAISubController<FloorAISubController>();
            floorAI.ConsumeCostToLvl(eventData.floorId, eventData.lvlDelta);
        }
    }
}
