/*
 * Asks the daily-streak sub-controller to repair the streak with gems; if that controller is not
 * registered, the request is dropped with no message.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventDailyStreakRepairRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var controller = context.Ai.GetAISubController<DailyStreakGardenAISubController>();
            if (controller == null)
            {
                return;
            }

            controller.RepairWithGems(context);
        }
    }
}
