namespace Miraren.AdorableGarden.EventsData
{
    using Model;
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Asks the server to start a house challenge vote while a please-wait canvas covers the
    /// screen, and hides the canvas when the server call reports back.
    /// </summary>
    public class HouseViewEventChallengeVoteStartRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventChallengeVoteStartRequestedData)myEventData;
            
            SkyDebug.Log("[HouseViewEventChallengeVoteStartRequestedAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            // Returning here happens before the canvas is shown, so a missing sub-controller
            // leaves no wait canvas open.
            if (challengeAiController == null)
                return;

            // The id pairs this show with the hide in the callback. The callback only hides the
            // canvas and does nothing with the vote options it receives.
            var WAIT_ID = "HouseChallenge.RequestVoteStart";
            MetaManager.instance.ShowPleaseWaitCanvas(WAIT_ID);
            challengeAiController.RequestVoteStartWithServer((ChallengeHouseVoteOption[] voteOptions) =>
            {
                MetaManager.instance.HidePleaseWaitCanvas(WAIT_ID);
            });
        }
    }
}
