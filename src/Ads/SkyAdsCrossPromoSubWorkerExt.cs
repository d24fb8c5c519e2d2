/*
 * Decides when a full-screen cross-promo view takes the place of another ad, and runs that view.
 * Counters are kept on the player's saved AdsManager. IsShowCrossPromoTakeOver rolls a chance that
 * grows with countSinceLastCrossPromo, and OnShowedOtherAd and ShowAdWithMode raise that counter.
 * ShowAdWithMode goes through OnStartPlayingAd to CreateAndShowAdView. Closing the view leads to
 * OnStopPlayingAd, which fires the caller's callback, resets the counter and adds to the daily
 * crossPromoTimes. RefreshCrossPromoMetrics resets that daily count, and clicks recorded per app
 * make the random app pick avoid those apps.
 */
using System;
using System.Collections.Generic;
using Miraren;
using Miraren.Account;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.CrossPromo;
using Miraren.Util.Config;
using UnityEngine;
using Miraren.View;

namespace Miraren.Ads
{
    public static class SkyAdsCrossPromoSubWorkerExt
    {
        /// <summary>
        /// At most one view is tracked. CreateAndShowAdView refuses to open another while this is
        /// set, and OnStopPlayingAd clears it.
        /// </summary>
        static CrossPromoAdView CurrentAdView = null;


        /// <summary>
        /// Resets the daily view count when at least one day has passed between the stored
        /// crossPromoResetAt and the current start of day in Los Angeles time. Both values are
        /// start-of-day stamps, so the reset happens on the first call after a day boundary.
        /// </summary>
        private static void RefreshCrossPromoMetrics(SkyAdsCrossPromoSubWorker subWorker)
        {
            long serverTimeInLaUnixSec = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
            dbPlayer player = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = player.playerData.metaSave.adsManager;
            long timeElapsedSinceReset = serverTimeInLaUnixSec - playerAdsManager.crossPromoResetAt;
            if (timeElapsedSinceReset >= SkyConstants.SEC_PER_DAY)
            {
                playerAdsManager.crossPromoResetAt = serverTimeInLaUnixSec;
                playerAdsManager.crossPromoTimes = 0;
            }
        }

        /// <summary>
        /// In no-fill mode, cross-promo counts as ready only when no other ad type is ready, and as
        /// not ready if the ads sub-manager is missing. Otherwise readiness follows the monetize
        /// flag alone.
        /// </summary>
        public static bool IsAdReady(SkyAdsCrossPromoSubWorker subWorker)
        {
            if (ConfigUtilExt.IsNoFillCrossPromo())
            {
                SkyAdsSubManager adsSubManager = MetaManager.instance?.GetSubManager<SkyAdsSubManager>();
                if (adsSubManager == null)
                    return false;

                return !adsSubManager.IsAnyNonCrossPromoReady();
            }

            return ConfigUtilExt.IsMonetize2_CrossPromo();
        }

        /// <summary>
        /// Unlocked when the player's chapter or sub-chapter is past the investor unlock point, or
        /// is exactly at it with completed quests at or above the unlock quest plus an offset (5,
        /// or 4 with big levels). Example: unlock (2,1,3) with big levels off needs 8 quests in
        /// chapter 2.1, while chapter 2.2 passes regardless of quests.
        /// </summary>
        public static bool IsInvestorCrossPromoUnlocked()
        {
            if (!ConfigUtilExt.IsMonetize2_CrossPromo())
                return false;

            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            PlayerData player = dbPlayer.playerData;
            PlayerStatsManager playerStatsManager = player.metaSave.playerStatsManager;

            int curMainChapter = playerStatsManager.GetPlayerStat<int>(PlayerStat.MainChapter);
            int curSubChapter = playerStatsManager.GetPlayerStat<int>(PlayerStat.SubChapter);
            int questCompleted = player.gardenSave.questManager.questsCompleted;
            InvestorGardenAISubControllerExt.GetInvestorUnlocksAt(out int mainChapter, out int subChapter, out int quest);
            if (!ConfigUtil.IsRetention1_BigLvls())
            {
                quest += 5;
            }
            else
            {
                quest += 4;
            }

            return (curMainChapter > mainChapter || (curMainChapter == mainChapter && curSubChapter > subChapter) ||
                    (curMainChapter == mainChapter && curSubChapter == subChapter && questCompleted >= quest));
        }

        public static CrossPromoAppDef PickValidRandomAppDefForStatic()
        {
            if (!IsInvestorCrossPromoUnlocked())
                return null;

            return PickValidRandomAppDef(true);
        }

        /// <summary>
        /// Apps never clicked weigh 1000. Clicked apps weigh 0, or 0.01 on a forced pick, so a
        /// forced pick can still return a clicked app but rarely does. Example: one clicked and one
        /// unclicked app give a total of 1000.01, and the clicked app comes up about once in
        /// 100,000 picks.
        /// </summary>
        private static CrossPromoAppDef PickValidRandomAppDef(bool isForcedPick = false)
        {
            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = dbPlayer.playerData.metaSave.adsManager;
            List<CrossPromoAppDef> validAppDefs = CrossPromoAppDef.GetAll();

            List<float> weightsPerApp = new();
            float totalWeight = 0;
            for (int index = 0; index < validAppDefs.Count; ++index)
            {
                CrossPromoAppDef appDef = validAppDefs[index];
                float curAppWeight = 0;
                // A stored click time of 0 or less counts as not clicked.
                if (playerAdsManager.crossPromoAppClickedAt.ContainsKey(appDef.appId) && playerAdsManager.crossPromoAppClickedAt[appDef.appId] > 0)
                {
                    curAppWeight = isForcedPick ? 0.01f : 0;
                }
                else
                {
                    curAppWeight = 1000;
                }
                totalWeight += curAppWeight;
                weightsPerApp.Add(curAppWeight);
            }

            // An empty app list, or only clicked apps on a non-forced pick, gives null.
            if (totalWeight <= 0)
            {
                return null;
            }

            float rndValue = UnityEngine.Random.Range(0, totalWeight);
            int tgtIndex = -1;
            for (int index = 0; index < weightsPerApp.Count; ++index)
            {
                rndValue -= weightsPerApp[index];
                if (rndValue <= 0)
                {
                    tgtIndex = index;
                    break;
                }
            }

            if (tgtIndex < 0)
                return null;

            return validAppDefs[tgtIndex];
        }

        /// <summary>
        /// Never takes over in no-fill mode, with the flag off, for "ForcedInter", or when no
        /// unclicked app exists. The chance is clamp(max(count + offset, 0)^pow × rate, 0, 1). For
        /// the first view of the day: offset -1, pow 1.7, rate 0.05, so a count of 6 gives 5^1.7 ×
        /// 0.05 ≈ 0.77. After that: offset -15, pow 1.1, rate 0.025, so a count of 25 gives 10^1.1
        /// × 0.025 ≈ 0.31, and 15 or less gives 0.
        /// </summary>
        public static bool IsShowCrossPromoTakeOver(SkyAdsCrossPromoSubWorker subWorker, string adViewContext)
        {
            if (ConfigUtilExt.IsNoFillCrossPromo())
                return false;

            if (!ConfigUtilExt.IsMonetize2_CrossPromo())
                return false;

            if (adViewContext == "ForcedInter")
                return false;

            CrossPromoAppDef validAppDef = PickValidRandomAppDef();
            if (validAppDef == null)
                return false;

            // Refreshed before crossPromoTimes is read, so the first check on a new day uses the
            // first-view curve.
            RefreshCrossPromoMetrics(subWorker);
            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = dbPlayer.playerData.metaSave.adsManager;
            int viewTimes = playerAdsManager.crossPromoTimes;
            int countSinceLastCrossPromo = playerAdsManager.countSinceLastCrossPromo;

            float rate = 0.05f;
            int offsetTimes = -1;

            float pow = 4.0f;
            if (viewTimes == 0)
            {
                pow = 1.7f;
                offsetTimes = -1;
            }
            else
            {
                pow = 1.1f;
                rate = 0.025f;
                offsetTimes = -15;
            }

            float probability = Mathf.Clamp(Mathf.Pow(Mathf.Max(countSinceLastCrossPromo + offsetTimes, 0), pow) * rate, 0, 1);

            float rndValue = UnityEngine.Random.Range(0, 1.0f);
            return rndValue <= probability;
        }

        public static void ShowAdWithMode(SkyAdsCrossPromoSubWorker subWorker, string adViewContext, Action doneCallback)
        {
            // A callback left over from an earlier show is fired and cleared before the new one is
            // added.
            if (subWorker.doneCallback != null)
            {
                SkyDebug.LogError("[SkyAdsCrossPromoSubWorkerExt].ShowAd HAS_PREVIOUS_CALLBACK");
                subWorker.doneCallback.Invoke();
                subWorker.doneCallback = null;
            }

            SkyDebug.Log("[SkyAdsCrossPromoSubWorkerExt].ShowAd with context: " + adViewContext);

            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = dbPlayer.playerData.metaSave.adsManager;
            // This increment is undone when OnStopPlayingAd sets the counter to 0.
            playerAdsManager.countSinceLastCrossPromo++;
            OnStartPlayingAd(subWorker, doneCallback);
        }

        public static void OnUpdate(SkyAdsCrossPromoSubWorker subWorker)
        {
        }

        private static void OnStartPlayingAd(SkyAdsCrossPromoSubWorker subWorker, Action doneCallback)
        {
            // The callback is added with +=, which is why the previous one had to be cleared
            // first. The pick is forced, so already-clicked apps are still possible.
            subWorker.doneCallback += doneCallback;
            CrossPromoAppDef tgtAppDef = PickValidRandomAppDef(true);

            // With no app to show, the stop path runs at once. It still answers the caller and
            // counts a view.
            if (tgtAppDef == null)
            {
                SkyDebug.LogError("[SkyAdsCrossPromoSubWorkerExt].OnStartPlayingAd no valid app def");
                OnStopPlayingAd(subWorker);
                return;
            }

            // Closing the view runs the stop path, and a click records the click time for the
            // shown app.
            CreateAndShowAdView(tgtAppDef.appId, () => { OnStopPlayingAd(subWorker); }, () => { OnAdClicked(tgtAppDef.appId); });
        }

        /// <summary>
        /// Stores the latest server time for the clicked app, adding the key on the first click.
        /// Any positive value removes that app from non-forced picks.
        /// </summary>
        private static void OnAdClicked(string appId)
        {
            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = dbPlayer.playerData.metaSave.adsManager;
            long curUnixTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (!playerAdsManager.crossPromoAppClickedAt.ContainsKey(appId))
            {
                playerAdsManager.crossPromoAppClickedAt.Add(appId, curUnixTime);
            }
            else
            {
                playerAdsManager.crossPromoAppClickedAt[appId] = curUnixTime;
            }
        }

        /// <summary>
        /// Closes the view, fires and clears the callback, and then updates counters. The refresh
        /// runs before the increment so the view is counted toward the current day.
        /// </summary>
        private static void OnStopPlayingAd(SkyAdsCrossPromoSubWorker subWorker)
        {
            if (CurrentAdView != null)
            {
                CurrentAdView.RequestClose();
                CurrentAdView = null;
            }

            subWorker.doneCallback?.Invoke();
            subWorker.doneCallback = null;

            RefreshCrossPromoMetrics(subWorker);
            AdsManager playerAdsManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.adsManager;
            playerAdsManager.countSinceLastCrossPromo = 0;
            playerAdsManager.crossPromoTimes = playerAdsManager.crossPromoTimes + 1;
        }

        /// <summary>
        /// Each other ad shown moves the takeover chance upward through the counter.
        /// </summary>
        public static void OnShowedOtherAd(SkyAdsCrossPromoSubWorker subWorker)
        {
            RefreshCrossPromoMetrics(subWorker);
            dbPlayer dbPlayer = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer();
            AdsManager playerAdsManager = dbPlayer.playerData.metaSave.adsManager;
            playerAdsManager.countSinceLastCrossPromo = playerAdsManager.countSinceLastCrossPromo + 1;
        }

        private static void CreateAndShowAdView(string appId, Action onAdClosed, Action onAdClicked)
        {
            // Returns without calling either callback while another view is open.
            if (CurrentAdView != null)
            {
                SkyDebug.LogWarning("[SkyAdsCrossPromoSubWorkerExt].CreateAndShowAdView Already showing an ad view");
                return;
            }

            SkyAssetPrefab mainMenuTotemPrefab = new SkyAssetPrefab(AssetLoadType.SubAsset, "meta/crosspromo/prefabs", "CrossPromoAdView");
            OverlaySubView subView = MetaManager.MetaView.GetSubView<OverlaySubView>();
            CurrentAdView = subView.Create<CrossPromoAdView>(mainMenuTotemPrefab);

            // If the view cannot be created, onAdClosed is still invoked so the stop path runs and
            // the caller is answered.
            if (CurrentAdView == null)
            {
                SkyDebug.LogError("[SkyAdsCrossPromoSubWorkerExt].CreateAndShowAdView Failed to create CrossPromoAdView");
                onAdClosed?.Invoke();
                return;
            }

            CurrentAdView.Initialize(appId, onAdClosed, onAdClicked);
            // The close button starts hidden, and the view is opened through OpenCritical on the
            // overlay.
            CurrentAdView.SetCloseButtonDisplay(false);
            subView.OpenCritical(CurrentAdView);
        }
    }
}
