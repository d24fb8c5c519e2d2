namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Runs a challenge gacha purchase in the house screen by calling PurchaseGacha on the
    /// challenge sub-controller. Like the other house handlers, it derives from
    /// HouseViewEventAIHandler and receives a HouseLogicContext.
    /// </summary>
    public class HouseViewEventChallengeGachaPurchaseAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventChallengeGachaPurchaseData)myEventData;
            
            SkyDebug.Log("[HouseViewEventChallengeGachaPurchaseAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            // With no challenge sub-controller in this context, the event is dropped after the log
            // line.
            if (challengeAiController == null)
                return;
            
            challengeAiController.PurchaseGacha();
        }
    }
}
