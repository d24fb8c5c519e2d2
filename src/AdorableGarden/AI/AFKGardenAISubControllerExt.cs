/*
 * Turns time spent away from the game into a one-off gold reward. While the game runs,
 * OnUpdateFourFPS writes the current server time into a persisted variable on every call. On the
 * first update, or on an application resume after it, CheckAndCacheAFKValue measures the gap since
 * that stored time, caps it, turns it into gold and caches the amount on the sub-controller.
 * ClaimAFKGold later pays the cached gold once, times a multiplier chosen by claimState, and
 * clears the cache.
 */
using System;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.AI
{
    public static class AFKGardenAISubControllerExt
    {
        /// <summary>
        /// Persisted key holding the last recorded server time in unix seconds; reading it with a
        /// default of -1 means no time has been saved yet.
        /// </summary>
        const string AFK_SINCE_UNIX_KEY = "GARDEN_AFK_SINEC_UNIX";
        public const int CLAIM_GEM_COST = 20;
        public const int CLAIM_GEM_MUL = 3;

        public const int CLAIM_ADS_MUL = 2;

        /// <summary>
        /// Static, so it is shared by every sub-controller: set when an ad claim starts and cleared
        /// in the ad callback, so overlapping ad claims are refused.
        /// </summary>
        private static bool isWatchingAdToClaimAfkGold = false;
        
        public static void FirstUpdate(AFKGardenAISubController subController, LogicContext context)
        {
            CheckAndCacheAFKValue(subController, context);
        }

        /// <summary>
        /// Seconds left before the offline reward reaches its cap: cap minus time since the stored
        /// timestamp, e.g. cap 7200 and stored 1000 s ago gives 6200. Past the cap the result goes
        /// negative, and with no stored time (-1) it is hugely negative.
        /// </summary>
        public static float GetSecTillAfkRewardsFull(PlayerStatsManager playerStatsManager, PersistVarsManager persistVars)
        {
            var maxAfkSec = playerStatsManager.GetMaxAFKRewardsSec();
            var afkGoldSinceUnixSec = persistVars.GetVar<long>(AFK_SINCE_UNIX_KEY, -1L);
            var afkDeltaSec = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - afkGoldSinceUnixSec;
            return maxAfkSec - afkDeltaSec;
        }

        /// <summary>
        /// Caches gold and seconds on the sub-controller, then resets the stored time, so the same
        /// gap is not paid twice on a later resume.
        /// </summary>
        static void CheckAndCacheAFKValue(AFKGardenAISubController subController, LogicContext context)
        {
            var gContext = context as GardenLogicContext;
            // With no floor unlocked, nothing is cached and the stored time is left as it is.
            if (!gContext.Game.IsHaveFloorUnlocked()) return;
            var afkGoldSinceUnixSec = gContext.Game.persistVarsManager.GetVar<long>(AFK_SINCE_UNIX_KEY, -1L);
            // do not compensate for new users or users who quit before the time was saved
            if (afkGoldSinceUnixSec < 0L) return;
            var sinceUnixSec = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            var afkDeltaSec = sinceUnixSec - afkGoldSinceUnixSec;
            if (afkDeltaSec < 300) return; // do not compensate for less than 5min

            var maxAfkSec = gContext.Game.playerStatsManager.GetMaxAFKRewardsSec();
            // Caps the paid time, e.g. a 10 h gap with a 4 h maximum pays for 4 h.
            if (afkDeltaSec > maxAfkSec)
            {
                afkDeltaSec = maxAfkSec;
            }

            var goldPerMin = CalcBaseAfkGoldPerMin(gContext);
            // Float minutes, e.g. 1800 s gives 30.
            var afkMinutes = afkDeltaSec / 60f;
            var afkHeartGoldMul = gContext.Game.GetHeartLvlPerkValue(SpecType.Mgf_Afk_Gold_Up);
            // Gold is per-minute rate × minutes × heart perk multiplier, e.g. 60/min × 30 min ×
            // 1.5 = 2700 before rounding.
            var afkGold = IdleNumUtil.RoundBelow1K(goldPerMin * afkMinutes * afkHeartGoldMul); // round down small amounts
            // Plain assignment, so a new check replaces any cached gold that was not claimed.
            subController.cachedAfkGold = afkGold;
            subController.cachedAfkSec = afkDeltaSec;
            gContext.Game.persistVarsManager.SetVar(AFK_SINCE_UNIX_KEY, sinceUnixSec);
        }

        /// <summary>
        /// Rate is the investor base gold reward times 0.06, e.g. a base of 1000 gives 60 per
        /// minute.
        /// </summary>
        public static IdleNum CalcBaseAfkGoldPerMin(GardenLogicContext gContext)
        {
            var baseGpsXDelaySec = InvestorGardenAISubControllerExt.CalcBaseGoldReward(gContext);
            return baseGpsXDelaySec * 0.06;
        }

        public static void OnUpdateFourFPS(AFKGardenAISubController subController, LogicContext context, float deltaTime)
        {
            var sinceUnixSec = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            var gContext = context as GardenLogicContext;
            // Keeping this timestamp current is what makes the next resume measure only the time
            // actually spent away.
            gContext.Game.persistVarsManager.SetVar(AFK_SINCE_UNIX_KEY, sinceUnixSec);
        }

        public static void OnApplicationResume(AFKGardenAISubController subController, LogicContext context)
        {
            if (!subController.isFirstUpdate) return; // application resume after being paused before first Start, do nothing, wait for first update
            CheckAndCacheAFKValue(subController, context);
        }

        /// <summary>
        /// claimState 0 pays ×1, 2 pays ×3 for gems, and any other value goes through an ad for ×2.
        /// doneCallback gets an error string, or null and the granted chest.
        /// </summary>
        public static void ClaimAFKGold(AFKGardenAISubController subController, LogicContext context, int claimState, Action<string, LootChest> doneCallback)
        {
            // Nothing cached (zero or below) means there is nothing to claim.
            if (subController.cachedAfkGold <= IdleNum.zero)
            {
                doneCallback("No Offline Rewards", null);
                return;
            }

            var gContext = context as GardenLogicContext;

            // Shared payout step: grants cached gold × multiplier under the given analytics
            // source, clears the cache (seconds to -1) so it cannot be claimed twice, then reports
            // and raises the claim event.
            Action<float, AnalyticsSource> continueAction = (afkMul, afkContext) =>
            {
                if (afkMul < 0)
                {
                    doneCallback("Error", null);
                    return;
                }

                var loot = LootChest.ChestGold(subController.cachedAfkGold * new IdleNum(afkMul));
                gContext.Game.GrantLoot(loot, afkContext);
                subController.cachedAfkGold = IdleNum.zero;
                subController.cachedAfkSec = -1;
                doneCallback(null, loot);

                gContext.Game.ModelEventAfkRewardsClaimed?.Invoke(
                    EventDataPool.instance.GetModelEventAfkRewardsClaimedData(loot));
            };

            if (claimState == 0)
            {
                continueAction(1, AnalyticsSource.FULLGAME_AFK_GOLD_CLAIM_NO_X);
            }
            else if (claimState == 2)
            {
                // When gems are short, the cache is kept, so the claim can be made again.
                if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.game, context.view, LootChest.ChestGems(CLAIM_GEM_COST)))
                {
                    // Gems are consumed before the gold is granted.
                    gContext.Game.ConsumeCost(LootChest.ChestGems(CLAIM_GEM_COST), AnalyticsSource.FULLGAME_AFK_GOLD_CLAIM_X3);
                    continueAction(CLAIM_GEM_MUL, AnalyticsSource.FULLGAME_AFK_GOLD_CLAIM_X3);
                }
            }
            else // Ads X2
            {
                // A second ad claim while one is pending is answered with "Processing".
                if (isWatchingAdToClaimAfkGold)
                {
                    doneCallback.Invoke("Processing", null);
                    return;
                }
                
                var subManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                isWatchingAdToClaimAfkGold = true;
                context.ai.WatchAd.Invoke("AfkRewards",
                    status =>
                {
                    isWatchingAdToClaimAfkGold = false;
                    // Any outcome other than a shown ad still pays the gold at ×1 under the
                    // no-multiplier source, so the reward is not lost.
                    var adWatched = status == AdViewState.ShowSucceeded;
                    continueAction.Invoke(adWatched ? CLAIM_ADS_MUL : 1,
                        adWatched ? AnalyticsSource.FULLGAME_AFK_GOLD_CLAIM_ADS_X2 : AnalyticsSource.FULLGAME_AFK_GOLD_CLAIM_NO_X);
                });
            }
        }
    }
}
