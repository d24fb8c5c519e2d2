using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.Ads {
    /// <summary>
    /// Helper methods for SkyAdsSubManager.
    /// </summary>
    public static class SkyAdsSubManagerExt {
        /// <summary>
        /// Shows an ad based on the provided ad view context.
        /// Cross-promo ads (Full Page (Interstitial) Ads) take priority if the cross-promo takeover applies.
        /// If no cross-promo takeover applies, regular ads will be shown.
        /// If a regular ad fails to watch, a regular ad from a different sub-worker will be shown.
        /// If no regular ad is ready, and cross-promo is ready, then the cross-promo will be show.
        /// </summary>
        /// <param name="subManager">The ads sub manager.</param>
        /// <param name="adViewContext">An indicator on why this API is called.</param>
        /// <param name="doneCallback">The callback to be invoked when the ad view is completed.</param>
        public static System.Collections.IEnumerator ShowAd(SkyAdsSubManager subManager, string adViewContext, System.Action<AdViewState> doneCallback) {
            
            // Players with the no-ads perk are reported as having watched successfully without
            // seeing an ad, except for the "ForcedInter" context, which always goes on to show
            // one.
            if (subManager.IsCanSkipAds() && adViewContext != "ForcedInter") {
                SkyDebug.Log($"[SkyAdsSubManager].ShowAd Is Can Skip Ads, so ads watching is successful");
                doneCallback(AdViewState.WatchAdsSuccess);
                yield break;
            }

            // Checks if there is ongoing API call.
            if (subManager.HasOngoingApi()) {
                SkyDebug.Log($"[SkyAdsSubManager].ShowAd Number of ShowAds API Call: {subManager.NumApiCalls("ShowingAds")}");
                SkyDebug.LogError($"[SkyAdsSubManager].ShowAd Failed Because Ongoing API");
                doneCallback(AdViewState.WatchAdsFailed);
                yield break;
            }

            SkyAdsCrossPromoSubWorker crossPromoSubWorker = subManager.GetSubWorkerByType(typeof(SkyAdsCrossPromoSubWorker)) as SkyAdsCrossPromoSubWorker;
            // When the cross-promo takeover applies, it replaces the network ad entirely and is
            // reported as success once it closes.
            bool showCrossPromo = crossPromoSubWorker.IsShowCrossPromoTakeOver(adViewContext);
            bool isCrossPromoShown = false;
            bool isCrossPromoDone = false;

            // If crosspromo should take over, then engine will wait for the ads to be completed and the real ad will not be shown
            if (showCrossPromo) {
                isCrossPromoShown = true;
                crossPromoSubWorker.ShowAdWithMode(adViewContext, () => {
                    isCrossPromoDone = true;
                });
                // Polls once per frame until the cross-promo completion callback fires.
                while (!isCrossPromoDone) {
                    yield return null;
                }
                doneCallback(AdViewState.WatchAdsSuccess);
                yield break;
            } else { // Continue to show normal ads if crosspromo does not take over
                // Copied so that removing tried workers below changes only this call's candidate
                // list, not the manager's.
                List<SkyAdsSubWorker> subWorkers = new List<SkyAdsSubWorker>(subManager.GetSubWorkers());

                AdViewState adViewState = AdViewState.WatchAdsFailed;
                bool isAdViewSet = false;

                // Editor Ads Fake
                if (!isCrossPromoShown && Application.platform == RuntimePlatform.WindowsEditor) {
                    MetaManager.instance.skySceneManager.LoadingStart("Fake_Ads");
                    subManager.OnStartWatchAds();
                    yield return new WaitForSeconds(1f);
                    subManager.OnEndWatchAds();
                    MetaManager.instance.skySceneManager.LoadingEnd("Fake_Ads");
                    adViewState = AdViewState.WatchAdsSuccess;
                    isAdViewSet = true;
                } else if (!isCrossPromoShown) {
                    // At most two attempts, each with a different worker because a tried worker is
                    // removed. An attempt that finds no ready worker is used up without showing
                    // anything.
                    int maxTries = 2;
                    for (int i = 0; i < maxTries; ++i) {
                        SkyAdsSubWorker worker = GetSubWorkerByWeight(subWorkers);
                        if (worker != null) {
                            // Will retry to show ad if the ad failed to be watched by the player
                            SkyDebug.Log($"[SkyAdsSubManagerExt].ShowAd Attempt {i + 1}/{maxTries} worker: {worker.GetType()}");

                            subWorkers.Remove(worker); // remove to prevent duplicated worker

                            // Reset on each attempt so a failure from the previous worker is not
                            // read as this worker's result.
                            isAdViewSet = false;
                            adViewState = AdViewState.WatchAdsFailed;

                            // Enable ad playing to prevent crash
                            subManager.OnStartWatchAds();
                            worker.ShowAd(adViewContext, result => {
                                // Stop ad playing after user has finished watching the ads
                                subManager.OnEndWatchAds();

                                adViewState = result;
                                isAdViewSet = true;
                            });

                            // Waits frame by frame for the worker's callback; there is no timeout.
                            while (!isAdViewSet) {
                                yield return null;
                            }
                            if (adViewState == AdViewState.WatchAdsSuccess) {
                                SkyDebug.Log($"[SkyAdsSubManagerExt].ShowAd Attempt {i + 1}/{maxTries} worker: {worker.GetType()} State: Success");
                                break;
                            }
                        }
                    }
                }

                // Crosspromo will take over if there is no ad to show or if the ads has failed to be watched by player
                // If crosspromo is not ready, the game will then call doneCallback action with the result of ads watching
                if ((!isAdViewSet || adViewState != AdViewState.WatchAdsSuccess) && crossPromoSubWorker.IsAdReady()){
                    if (!isCrossPromoShown) {
                        isCrossPromoShown = true;
                        isCrossPromoDone = false;
                        crossPromoSubWorker.ShowAdWithMode(adViewContext, () => {
                            isCrossPromoDone = true;
                        });
                        while (!isCrossPromoDone) {
                            yield return null;
                        }
                    }
                    doneCallback(AdViewState.WatchAdsSuccess);
                    yield break; // Stops the process here since crosspromo already shows immediately
                }

                // If no ad has been shown, the ad view is reported as failed
                if (!isAdViewSet) { 
                    doneCallback(AdViewState.WatchAdsFailed);
                } else {
                    // This branch also runs when the last attempt failed and no cross-promo was
                    // ready. The view is counted either way, and the worker's own result is passed
                    // on.
                    LogPlayerStatsAdView();
                    doneCallback(adViewState);
                    // Raised after doneCallback, so listeners run after the caller has handled the
                    // result.
                    subManager.onNetworkAdShowed?.Invoke();
                }
            }
        }

        private static void LogPlayerStatsAdView() {
            // Any exception is swallowed so that stat tracking can never interrupt reporting the
            // ad result.
            try {
                /* Tracks ad watches per player */
                dbPlayer player = MetaManager.instance.GetSubManager<Miraren.Account.PlayerDataSubManager>().GetDbPlayer();
                // A missing stat starts at 0, so the first counted view stores 1.
                var currentAdWatches = player.playerData.metaSave.playerStatsManager.GetPlayerStat<int>(PlayerStat.AdWatches, 0);
                player.playerData.metaSave.playerStatsManager.SetPlayerStat(PlayerStat.AdWatches, currentAdWatches + 1);
            } catch { /* no-op, if failed, no harm done */ }
        }

        /// <summary>
        /// Retrieves a sub-worker based on weight from a list of sub-workers.
        /// Workers with a higher weight are more likely to be selected.
        /// </summary>
        /// <param name="workers">A list of sub-workers to select from.</param>
        /// <returns>A sub-worker selected based on weight, or null if the list is empty or no suitable worker is found.</returns>
        private static SkyAdsSubWorker GetSubWorkerByWeight(List<SkyAdsSubWorker> workers) {
            if (workers.Count <= 0) {
                return null;
            }

            List<SkyAdsSubWorker> filteredWorker = new List<SkyAdsSubWorker>();

            int maxWeight = 0;
            for (int i = 0; i < workers.Count; ++i) {
                // Workers count only when they have an ad ready and a positive weight.
                if (workers[i].IsAdReady() && workers[i].GetWeight() > 0) { // Ignores worker without ads or with 0 weight
                    maxWeight += workers[i].GetWeight();
                    filteredWorker.Add(workers[i]);
                }
            }

            if (maxWeight <= 0) { // No worker is ready with weight
                return null;
            }

            // Range(int, int) excludes its upper bound, so roll runs from 0 to maxWeight. With
            // weights 3 and 1, roll 0 to 3 picks the first worker and roll 4 picks the second.
            int roll = UnityEngine.Random.Range(0, maxWeight + 1); // Including maximum weight
            for (int j = 0; j < filteredWorker.Count; ++j) {
                if (filteredWorker[j].GetWeight() > 0) { // Only select adviews with weight bigger than zero
                    roll -= filteredWorker[j].GetWeight();
                    if (roll <= 0) {
                        return filteredWorker[j];
                    }
                }
            }

            return null;
        }
    }
}
