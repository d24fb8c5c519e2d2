namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Submits a house challenge vote to the server behind a please-wait canvas, passing the event
    /// id, challenge definition id and pids from the event.
    /// </summary>
    public class HouseViewEventChallengeVoteToServerAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventChallengeVoteToServerData)myEventData;

            SkyDebug.Log("[HouseViewEventChallengeVoteToServerAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            // A missing sub-controller returns before the canvas is shown, so nothing is left
            // covering the screen.
            if (challengeAiController == null)
                return;

            var WAIT_ID = "HouseChallenge.VoteToServer";
            MetaManager.instance.ShowPleaseWaitCanvas(WAIT_ID);
            // The callback hides the canvas under the same id whether success is true or false.
            challengeAiController.VoteToServer(eventData.eventId, eventData.challengeDefId, eventData.pids, (success) =>
            {
                MetaManager.instance.HidePleaseWaitCanvas(WAIT_ID);
            });
        }
    }
}
