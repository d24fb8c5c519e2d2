namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Sends a house challenge entry to the server through the challenge sub-controller, using the
    /// challenge definition id and encoded texture carried by the event.
    /// </summary>
    public class HouseViewEventChallengeSubmitRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseChallengeSubmitRequestedData)myEventData;
            
            SkyDebug.Log("[HouseViewEventChallengeSubmitRequestedAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            // A missing challenge sub-controller drops the submission before anything is sent.
            if (challengeAiController == null)
                return;

            var isServerDone = false;
            challengeAiController.SubmitChallengeHouseToServer(eventData.challengeDefId, eventData.texEncoded, () =>
            {
                isServerDone = true;
            });
        }
    }
}
