/*
 * Claims the quest at the chosen index through the quest sub-controller. The result callback takes
 * no action, so this handler shows nothing on either outcome.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    public class GardenViewEventQuestClaimAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventQuestClaimData)myEventData;
            context.Ai.GetAISubController<QuestAISubController>().ClaimQuest(eventData.choiceIndex, (isSuccess) =>
            {
            });
        }
    }
}
