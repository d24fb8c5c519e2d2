/*
 * Forwards a battle-pass tier claim from the view to the battle-pass sub-controller, passing the
 * tier index and the isPremium flag after logging both values.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassClaimTierRewardsAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassClaimTierRewardsData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassClaimTierRewardsAIHandler] Claiming tier: {eventData.tierIndex}, isPremium: {eventData.isPremium}");
            context.Ai.GetAISubController<BattlePassGardenAISubController>().ClaimTierRewards(eventData.tierIndex, eventData.isPremium);
        }
    }
}
