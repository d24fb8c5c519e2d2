/*
 * Builds the reward tiers a battle pass definition uses at runtime. It starts from the configured
 * _rewardTiers, and when ConfigUtilExt.IsAdMon3_EasierBattlePass() is true, it copies each tier
 * with its requirement halved while keeping the free and premium items.
 */
using System.Collections.Generic;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.Template {
    public static class BattlePassDefExt {
        public static void InitRewardTiers(BattlePassDef battlePassDef) {
            if (battlePassDef == null) {
                return;
            }
            battlePassDef._cachedRewardTiers = battlePassDef._rewardTiers;
            if (!ConfigUtilExt.IsAdMon3_EasierBattlePass()) {
                return;
            }
            if (battlePassDef._rewardTiers == null) {
                return;
            }
            List<BattlePassRewardTier> easierRewardTiers = new List<BattlePassRewardTier>();
            foreach (BattlePassRewardTier rewardTier in battlePassDef._rewardTiers) {
                // Integer division rounds down, so a requirement of 5 becomes 2 and a requirement
                // of 1 becomes 0.
                BattlePassRewardTier easierTier = new BattlePassRewardTier(rewardTier.req / 2, rewardTier.freeItem, rewardTier.premItem);
                easierRewardTiers.Add(easierTier);
            }
            battlePassDef._cachedRewardTiers = easierRewardTiers.ToArray();
        } // InitRewardTiers
    } // BattlePassDefExt
} // namespace Miraren.AdorableGarden.Template
