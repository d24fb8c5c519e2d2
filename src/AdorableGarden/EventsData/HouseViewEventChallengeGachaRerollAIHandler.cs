namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Responds to a gacha reroll request by asking the challenge sub-controller to run its
    /// watch-an-ad reroll through WatchAdToRerollGacha.
    /// </summary>
    public class HouseViewEventChallengeGachaRerollAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventChallengeGachaRerollData)myEventData;
            
            SkyDebug.Log("[HouseViewEventChallengeGachaRerollAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            // When the context has no challenge sub-controller, the request is ignored and nothing
            // else runs.
            if (challengeAiController == null)
                return;
            
            challengeAiController.WatchAdToRerollGacha();
        }
    }
}
