/*
 * Passes the task type from a view request to CompleteTask on the battle-pass sub-controller; the
 * handler runs no checks of its own before the call.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassRequestTaskCompleteAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassRequestTaskCompleteData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassRequestTaskCompleteAIHandler].ExecuteInternal");
            context.Ai.GetAISubController<BattlePassGardenAISubController>().CompleteTask(eventData.taskType);
        }
    }
}
