/*
 * Sends a gear level-up request to the gear sub-controller with targetGid and feederGids from the
 * event; this handler checks nothing before the call.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventGearLvlUpRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventGearLvlUpRequestedData)myEventData;

            var gearAI = context.Ai.GetAISubController<GearGardenAISubController>();
            gearAI.LvlUpGear(eventData.targetGid, eventData.feederGids);
        }
    }
}
