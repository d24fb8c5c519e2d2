/*
 * Asks the daily-streak sub-controller to start the streak over; if the controller is missing, the
 * handler returns without a message or log.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventDailyStreakStartOverRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var controller = context.Ai.GetAISubController<DailyStreakGardenAISubController>();
            if (controller == null)
            {
                return;
            }

            controller.StartOver(context);
        }
    }
}
