/*
 * Asks the daily-streak sub-controller to repair the streak with a charge, passing the logic
 * context; if no such controller exists, the request is ignored without logging.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventDailyStreakRepairWithChargeRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var controller = context.Ai.GetAISubController<DailyStreakGardenAISubController>();
            if (controller == null)
            {
                return;
            }

            controller.RepairWithCharge(context);
        }
    }
}
