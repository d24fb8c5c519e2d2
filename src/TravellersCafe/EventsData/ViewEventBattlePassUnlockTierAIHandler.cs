/*
 * Checks a request to buy the next battle pass tier with resources instead of earning its points.
 * The season must exist and be active. The requested tier must lie inside the reward table and be
 * exactly one above the tier the current points reach. The player must also hold enough of the
 * season's unlock cost; only then does the AI sub-controller unlock the tier.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventBattlePassUnlockTierAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassUnlockTierData) myEventData;
            var tierCfg = eventData.tierToUnlock;
            var seasonData = BattlePassSeasonData.GetById(context.game.battlePassManager.battlePassId);

            if (seasonData == null)
            {
                SkyDebug.LogError("[ViewEventBattlePassUnlockTierAIHandler] Invalid battlePassId: " +
                                  context.game.battlePassManager.battlePassId);
                return;
            }

            if (!seasonData.IsActive())
            {
                SkyDebug.LogError("[ViewEventBattlePassUnlockTierAIHandler] BattlePass season not active: " +
                                  context.game.battlePassManager.battlePassId);
                return;
            }

            var battlePassPoint = context.game.battlePassManager.GetBattlePassPoints();
            // current is the highest tier index the points held now reach, found the same way as
            // in the tier claim handler.
            var current = seasonData.GetRewardIndexByPoints(battlePassPoint);

            if (tierCfg >= seasonData.rewardTiers.Length)
            {
                SkyDebug.LogError($"[ViewEventBattlePassUnlockTierAIHandler] Already at Max Tier: {current} vs {seasonData.rewardTiers.Length}");
                return;
            }

            // Only the next tier can be bought. If the points reach tier 4, only tierCfg 5 passes;
            // requests for tier 4 or tier 6 are refused.
            if (tierCfg != current + 1)
            {
                SkyDebug.LogError($"[ViewEventBattlePassUnlockTierAIHandler] Should always be unlocking next tier: {current} vs {tierCfg}");
                return;
            }

            // The cost is one value per season, the same for every tier. It is only checked here,
            // and nothing is deducted in this handler.
            var unlockCost = seasonData.tierUnlockCost;
            if (!context.game.IsHaveEnough(unlockCost))
            {
                SkyDebug.LogError($"[ViewEventBattlePassUnlockTierAIHandler] insufficient Resources: {unlockCost}");
                return;
            }

            SkyDebug.Log($"[ViewEventBattlePassUnlockTierAIHandler] Unlocking Tier: {tierCfg}");
            context.ai.GetSubController<BattlePassAISubController>().UnlockTierWithGems(tierCfg);
        }
    }
}
