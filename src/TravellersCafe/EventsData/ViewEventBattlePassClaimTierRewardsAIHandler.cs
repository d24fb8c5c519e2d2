/*
 * Checks a view request to claim one battle pass reward tier, then hands it to the battle pass AI
 * sub-controller. The checks run in a fixed order: the season must exist and be active, the
 * player's points must reach the tier, and the tier must come right after the last one claimed on
 * the chosen track. The tier must also lie inside the season's reward table. A failed check logs
 * an error and returns without changing any state.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventBattlePassClaimTierRewardsAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassClaimTierRewardsData) myEventData;
            var seasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);
            if (seasonData == null)
            {
                SkyDebug.LogError("[BattlePassAISubControllerExt].ClaimTierRewards Invalid battlePassId: " + context.game.battlePassManager.battlePassId);
                return;
            }

            if (!seasonData.IsActive())
            {
                SkyDebug.LogError("[ViewEventBattlePassClaimTierRewardsAIHandler] BattlePass season not active: " + context.game.battlePassManager.battlePassId);
                return;
            }

            var tierIndex = eventData.tierIndex;
            var isPremium = eventData.isPremium;
            var battlePassPoint = context.game.battlePassManager.GetBattlePassPoints();
            // Turns the current point total into the highest tier index those points reach, and
            // refuses any request for a tier above that index.
            var claimableRewardIndex = seasonData.GetRewardIndexByPoints(battlePassPoint);
            if (claimableRewardIndex < tierIndex)
            {
                SkyDebug.LogError($"[ViewEventBattlePassClaimTierRewardsAIHandler] Insufficient BattlePassPoints: {battlePassPoint} for Tier: {tierIndex}");
                return;
            }

            // The free and premium tracks keep separate claimed counters, so the premium flag
            // picks which counter the order check uses.
            var claimedCount = context.game.battlePassManager.GetFreeClaimed();
            if (isPremium)
            {
                claimedCount = context.game.battlePassManager.GetPremClaimed();
            }

            // Tiers are claimed strictly in order. With claimedCount 2, only tierIndex 3 is
            // accepted, so a request cannot skip ahead or repeat a claim.
            if (tierIndex != claimedCount + 1)
            {
                SkyDebug.LogError("[ViewEventBattlePassClaimTierRewardsAIHandler] must claim the previous tier first: " + claimedCount + " vs " + tierIndex);
                return;
            }

            if (tierIndex >= seasonData.rewardTiers.Length)
            {
                SkyDebug.LogError("[ViewEventBattlePassClaimTierRewardsAIHandler] tierIndex > rewardTiers: " + tierIndex);
                return;
            }

            SkyDebug.Log($"[ViewEventBattlePassUnlockTierAIHandler] Claiming tier: {tierIndex}, isPremium: {isPremium}");
            context.ai.GetSubController<BattlePassAISubController>().ClaimTierRewards(tierIndex, isPremium);
        }
    }
}
