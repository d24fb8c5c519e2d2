/*
 * Drives a timed forced interstitial ad for the garden, and does so only while
 * ConfigUtilExt.IsAdMon3ForcedInter holds. OnFirstUpdate seeds the countdown and hooks the ad-view
 * and purchase events. OnUpdate refills an activity window whenever a touch is seen.
 * OnUpdateFourFPS checks its gates, ticks the timers and shows the ad once the countdown has
 * expired while the player was recently active. Other ad views and store purchases can push the
 * countdown further out through OnAdView and OnModelEventPurchased, and every timer these methods
 * use lives on the controller passed into each call.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class ForcedInterstitialGardenAISubControllerExt
    {
        /// <summary>
        /// Length of the touch window in seconds. OnUpdateFourFPS fires only while activeSecLeft
        /// &gt; 2.5, so after a tap the player stays eligible for about the first 2.5 seconds of
        /// ticked time.
        /// </summary>
        private const float AFTER_TAP_ACTIVE_SEC = 5f;
        public static void OnFirstUpdate(ForcedInterstitialGardenAISubController controller, GardenLogicContext context)
        {
            if(!ConfigUtilExt.IsAdMon3ForcedInter())
            {
                return;
            }
    
            controller.secTillForcedInterstitial = GetNewSecTillForcedInter(context);
            // Removing each handler before adding it keeps a repeated OnFirstUpdate from
            // registering the same handler twice.
            context.Game.ModelEventAdViewSuccess -= controller.OnAdView;
            context.Game.ModelEventAdViewSuccess += controller.OnAdView;
            context.Game.ModelEventSkyStorePurchased -= controller.OnModelEventPurchased;
            context.Game.ModelEventSkyStorePurchased += controller.OnModelEventPurchased;
        }

        public static void OnUpdate(ForcedInterstitialGardenAISubController controller, GardenLogicContext context, float deltaTime)
        {
            if(!ConfigUtilExt.IsAdMon3ForcedInter())
            {
                return;
            }

            // Only refills the window and never counts it down; the countdown happens in
            // OnUpdateFourFPS, and only when all of its gates pass.
            if (SkyFPSSubManager.IsTouching())
            {
                controller.activeSecLeft = AFTER_TAP_ACTIVE_SEC;
            }
        }

        /// <summary>
        /// Returns the next countdown in seconds, chosen from the config variant and the butterfly
        /// death and level stats. The first matching variant wins, so Optimal outranks the
        /// Retention1 and FastToSlow variants when several are on. When the feature is off it
        /// returns float.MaxValue, so the countdown never runs out in practice.
        /// </summary>
        private static float GetNewSecTillForcedInter(GardenLogicContext context)
        {
            if(!ConfigUtilExt.IsAdMon3ForcedInter())
            {
                return float.MaxValue;
            }

            int deaths = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ToDButterflyDeaths);
            int lvl = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ToDButterflyCurrLvl);

            if (ConfigUtilExt.IsAdMon3_ForcedInterOptimal())
            {
                // Optimal variant: 360 s while the DeltaUntilLvlSec stat is positive, otherwise 90
                // s.
                if (context.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.ToDButterflyDeltaUntilLvlSec) > 0d)
                {
                    return 360f;
                }
                else
                {
                    return 90f;
                }
            }
            else if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                // BigLvls variant: 2 minutes until the first death, then 5 minutes.
                if(deaths == 0)
                {
                    return 2 * 60f;
                }
                else
                {
                    return 5 * 60f;
                }
                
            }
            else if (ConfigUtilExt.IsRetention1_InterCheapLateMidToSlow())
            {
                //First few runs they get more for using.
                if (deaths == 0 && lvl <= 1)
                {
                    return 2 * 60f;
                }
                else if (deaths == 0 && lvl == 2)
                {
                    return 2.5f * 60f;
                }
                else if (deaths == 0 && lvl == 3)
                {
                    return 3 * 60f;
                }
                else
                {
                    // Any death, or a level above 3, gets the 6-minute gap. For example, deaths 0
                    // and lvl 2 gives 150 s.
                    return 6 * 60f;
                }
            }
            else if (ConfigUtilExt.IsAdMon3_ForcedInterFastToSlow())
            {
                //First few runs they get more for using.
                if (deaths == 0 && lvl <= 1)
                {
                    return 1.5f * 60f;
                }
                else if (deaths == 0 && lvl == 2)
                {
                    return 2 * 60f;
                }
                else if (deaths == 0 && lvl == 3)
                {
                    return 3 * 60f;
                }
                else
                {
                    // Same ladder with shorter early steps: deaths 0 with lvl 1 gives 90 s, with
                    // lvl 2 gives 120 s, with lvl 3 gives 180 s.
                    return 6 * 60f;
                }
            }

            // No variant matched, so a flat 90 s is used.
            return 90f;
        }

        /// <summary>
        /// Any death unlocks forced ads. With no deaths, the level must be above targetLvl, or
        /// equal to it with questIndex &gt;= questIndexMustBeUnder. With the default threshold of
        /// -1, reaching lvl 1 unlocks at any non-negative quest index.
        /// </summary>
        public static bool IsUnlocked(BaseGame game)
        {
            int deaths = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ToDButterflyDeaths);
            int lvl = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ToDButterflyCurrLvl);
            int questIndex = game.GetQuestIndex();

            int targetLvl = 1;
            int questIndexMustBeUnder = -1;
            if (ConfigUtilExt.IsRetention1_InterCheapLateMidToSlow())
            {
                targetLvl = 2;
            }
            else if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                targetLvl = 0;
                // BigLvls example: lvl 0 with questIndex 8 stays locked, lvl 0 with questIndex 9
                // unlocks, and lvl 1 unlocks whatever the quest index.
                questIndexMustBeUnder = 9;
            }
            if (deaths > 0 || (deaths == 0 && lvl > targetLvl))
            {
                return true;
            }
            if (deaths == 0 && lvl == targetLvl && questIndex >= questIndexMustBeUnder)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every early return below also skips the timer decrements. So no countdown time passes
        /// while the ad isn't ready, an ads API call is running, the skip perk is owned, a scene is
        /// loading, saving is locked, or the player isn't unlocked.
        /// </summary>
        public static void OnUpdateFourFPS(ForcedInterstitialGardenAISubController controller, GardenLogicContext context, float deltaTime)
        {
            if(!ConfigUtilExt.IsAdMon3ForcedInter())
            {
                return;
            }

            SkyAdsSubManager adsSubManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
            if (!adsSubManager.IsInterAdReady(true))
            {
                return;
            }

            if(adsSubManager.HasOngoingApi())
            {
                return;
            }

            // Owning this perk at any level above 0 turns forced ads off; a null perk counts as
            // not owned.
            Perk skipMyAdsPerk = context.Game.metaPerksManager.GetPerk("PermaSkipForcedAdSharedPerkTemplate");
            if(skipMyAdsPerk != null && skipMyAdsPerk.lvl > 0)
            {
                return;
            }

            // A null scene manager instance counts as not loading.
            bool loading = SkySceneManager.instance?.isLoading ?? false;
            if(loading)
            {
                return;
            }

            bool saveLocked = MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>().IsSaveLock();
            if(saveLocked)
            {
                return;
            }

            bool unlocked = IsUnlocked(context.Game);
            if(!unlocked)
            {
                return;
            }

            controller.activeSecLeft -= deltaTime;
            controller.secTillForcedInterstitial -= deltaTime;
            controller.finalCountdown -= deltaTime;

            // All four conditions must hold. finalCountdown must still exceed 365 days in seconds
            // (31,536,000), the countdown must be below zero, a touch must be recent enough to
            // leave more than 2.5 s in the window, and no overlay may be open.
            if (controller.finalCountdown > 365 * 24 * 60 * 60
                && controller.secTillForcedInterstitial < 0
                && controller.activeSecLeft > 2.5f
                && !View.ViewUIUtil.IsHaveOverlayOpen())
            {
                // Setting -1 means a fresh touch is needed before the next ad. finalCountdown goes
                // back to float.MaxValue, which small deltaTime subtractions leave unchanged at
                // float precision, so the first condition keeps holding.
                controller.activeSecLeft = -1f;
                controller.secTillForcedInterstitial = GetNewSecTillForcedInter(context);
                
                controller.finalCountdown = float.MaxValue;
                // The callback ignores the result; the timers were already reset above, whether or
                // not the ad actually plays.
                adsSubManager.ShowAd("ForcedInter", (state) =>
                {
                });
                return;
            }
        }

        public static void OnAdView(ForcedInterstitialGardenAISubController controller, GardenLogicContext context, ModelEventAdViewSuccess modelEvent)
        {
            if(!ConfigUtilExt.IsAdMon3ForcedInter())
            {
                return;
            }

            // The forced ad's own view doesn't extend the countdown, because the countdown was
            // already reset when that ad was shown.
            if(modelEvent.adViewContext == "ForcedInter")
            {
                return;
            }

            if(!ConfigUtilExt.IsAdMon3_ForcedInterOptimal())
            {
                return;
            }
            // Any other ad view guarantees at least 180 s before the next forced ad: 40 s left
            // becomes 180 s, while 300 s stays 300 s.
            controller.secTillForcedInterstitial = Mathf.Max(controller.secTillForcedInterstitial, 180f);
        }

        public static void OnModelEventPurchased(ForcedInterstitialGardenAISubController controller, GardenLogicContext context, EventsData.ModelEventSkyStorePurchasedData purchaseEvent)
        {
            // Only the Optimal variant is checked before reacting to a purchase.
            if(!ConfigUtilExt.IsAdMon3_ForcedInterOptimal())
            {
                return;
            }
            // A purchase puts the next forced ad at least 360 s away; a longer remaining countdown
            // is kept.
            controller.secTillForcedInterstitial = Mathf.Max(controller.secTillForcedInterstitial, 360f);
        }
    }
}
