/*
 * Picks, loads and shows AppLovin ads for the sub-worker, which holds a list of SkyAppLovinAd
 * entries and a banner. OnUpdate runs each frame. Once the shared static appLovinInitState reaches
 * the "callbacks not set" value, it wires callbacks on every ad and moves the state forward. After
 * that it schedules loads, either by eCPM or by weighted random choice depending on config, and
 * then ticks the banner. ShowAd uses the same config switch to choose a ready ad. GetEdgeInsets
 * turns the adaptive banner's height into a bottom screen inset.
 */
using System;
using System.Linq;
using Miraren.UI;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.Ads
{
    public static class SkyAdsApplovinSubWorkerExt
    {
        /// <summary>
        /// Values of SkyAdsApplovinSubWorker.appLovinInitState that OnUpdate checks. It moves the
        /// state from 2 to 3 and does nothing further until the state is 3.
        /// </summary>
        private const int APPLOVIN_STATE_INIT_CALLBACK_NOT_SET = 2;
        private const int APPLOVIN_STATE_INIT_CALLBACK_SET = 3;

        public static void ShowAd(SkyAdsApplovinSubWorker subWorker, string adViewContext, Action<AdViewState> doneCallback)
        {
            // Any callback still pending from an earlier show is completed with Uninitialized and
            // cleared, so that caller is not left waiting and the chosen ad can take the new
            // callback.
            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                if (ad.doneCallback != null)
                {
                    SkyDebug.LogError("[SkyAppLovinMaxAdsSubWorker].ShowAd HAS_PREVIOUS_CALLBACK");
                    ad.doneCallback.Invoke(AdViewState.Uninitialized);
                    ad.doneCallback = null;
                }
            }

            SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd with context: " + adViewContext);

            SkyAppLovinAd tgtReadyAdProvider = null;

            // "ForcedInter" takes the first RI entry without checking readiness. With the x2 flag
            // on, the eCPM comparison decides. Otherwise a weighted random draw is used.
            if (adViewContext == "ForcedInter")
            {
                tgtReadyAdProvider = subWorker.skyAppLovinAds.FirstOrDefault((adProvider) => adProvider is SkyAppLovinAdRI);
                SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd Forced Context, picking interstitial");
            }
            else if (ConfigUtilExt.IsAdMon2_ShowRVAtX2())
            {
                tgtReadyAdProvider = GetNextAdByECPM(subWorker);
            }
            else
            {
                tgtReadyAdProvider = GetNextAdByWeight(subWorker);
            }

            // Readiness is checked again because the forced path may return an ad that is not
            // ready.
            if (tgtReadyAdProvider == null || !tgtReadyAdProvider.IsAdReady())
            {
                Debug.LogError("[SkyAdsAppLovinSubWorkerExt].ShowAd failed to find valid target ad");
                // The caller is still answered, with Skipped, when no ad can be shown.
                doneCallback.Invoke(AdViewState.Skipped);
                return;
            }

            SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd Type Picked: " + tgtReadyAdProvider.GetType());
            tgtReadyAdProvider.ShowAd(adViewContext, doneCallback);
        }

        /// <summary>
        /// Sums the weights of ready ads with positive weight, draws a value between 0 and that
        /// total, then subtracts each weight in list order until the value drops to 0 or below.
        /// Example: weights 3 and 1 give a total of 4. A draw of 2.5 gives -0.5, so the first ad is
        /// picked. A draw of 3.5 gives 0.5 then -0.5, so the second is picked. With no qualifying
        /// ad the loop picks nothing and the result is null.
        /// </summary>
        private static SkyAppLovinAd GetNextAdByWeight(SkyAdsApplovinSubWorker subWorker)
        {
            float totalWeight = 0;
            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                if (ad.GetAdWeight() > 0 && ad.IsAdReady())
                {
                    totalWeight += ad.GetAdWeight();
                }
            }

            float rndValue = UnityEngine.Random.Range(0, totalWeight);

            SkyAppLovinAd tgtReadyAdProvider = null;

            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                if (ad.GetAdWeight() > 0 && ad.IsAdReady())
                {
                    rndValue -= ad.GetAdWeight();
                    if (rndValue <= 0)
                    {
                        tgtReadyAdProvider = ad;
                        break;
                    }
                }
            }

            return tgtReadyAdProvider;
        }

        /// <summary>
        /// Compares the first RI entry and the first RV entry. When both are ready, RV wins only if
        /// its loaded eCPM is at least twice RI's. Example: RI 5 and RV 10 gives RV, while RV 9.99
        /// gives RI. Otherwise whichever one is ready is returned, or null if neither is.
        /// </summary>
        private static SkyAppLovinAd GetNextAdByECPM(SkyAdsApplovinSubWorker subWorker)
        {
            SkyAppLovinAdRI tgtReadyInterProvider = subWorker.skyAppLovinAds.FirstOrDefault(adProider => adProider is SkyAppLovinAdRI) as SkyAppLovinAdRI;
            SkyAppLovinAdRV tgtReadyVideoProvider = subWorker.skyAppLovinAds.FirstOrDefault(adProider => adProider is SkyAppLovinAdRV) as SkyAppLovinAdRV;

            if (tgtReadyInterProvider.IsAdReady() && tgtReadyVideoProvider.IsAdReady())
            {
                SkyDebug.Log(string.Format("[SkyAdsAppLovinSubWorker].GetNextAdByECPM ri eCPM: ${0} vs rv eCPM: ${1}", tgtReadyInterProvider.loadedEcpm, tgtReadyVideoProvider.loadedEcpm));
                if (tgtReadyVideoProvider.loadedEcpm >= tgtReadyInterProvider.loadedEcpm * 2)
                {
                    SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning rv");
                    return tgtReadyVideoProvider;
                }
                SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning ri");
                return tgtReadyInterProvider;
            }

            if (tgtReadyInterProvider.IsAdReady())
            {
                SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning ri as that's the only ready");
                return tgtReadyInterProvider;
            }

            if (tgtReadyVideoProvider.IsAdReady())
            {
                SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning rv as that's the only one ready");
                return tgtReadyVideoProvider;
            }
            
            return null;
        }

        public static void OnUpdate(SkyAdsApplovinSubWorker subWorker)
        {
            // Callback wiring happens once: the state change makes later frames skip this block.
            if (SkyAdsApplovinSubWorker.appLovinInitState == APPLOVIN_STATE_INIT_CALLBACK_NOT_SET)
            {
                foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
                {
                    ad.InitCallbacks();
                }

                SkyAdsApplovinSubWorker.appLovinInitState = APPLOVIN_STATE_INIT_CALLBACK_SET;
            }

            // For any state other than "callbacks set", no loading or banner ticking happens.
            if (SkyAdsApplovinSubWorker.appLovinInitState != APPLOVIN_STATE_INIT_CALLBACK_SET)
                return;

            if (ConfigUtilExt.IsAdMon2_ShowRVAtX2())
            {
                OnUpdateByEcpm(subWorker);
            }
            else
            {
                OnUpdateByWeight(subWorker);
            }
            subWorker.skyApplovinBanner.OnUpdate(Time.deltaTime);

        }

        /// <summary>
        /// Each ad loads on its own once its nextLoadAttempt timer has run out, it is not already
        /// loading and it holds no ready ad. This lets several ads load at the same time.
        /// </summary>
        private static void OnUpdateByEcpm(SkyAdsApplovinSubWorker subWorker)
        {
            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                ad.OnUpdate(Time.deltaTime);

                if (ad.nextLoadAttempt <= 0 && !ad.isLoadingAd)
                {
                    if (!ad.IsAdReady())
                    {
                        ad.LoadAd();
                    }
                }
            }
        }

        /// <summary>
        /// Loads at most one ad at a time. Every ad is ticked first. Ads whose timer has run out
        /// and that are not loading become candidates, weighted by GetAdWeight.
        /// </summary>
        private static void OnUpdateByWeight(SkyAdsApplovinSubWorker subWorker)
        {
            float totalWeight = 0;

            bool curHasAdLoading = false;
            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                ad.OnUpdate(Time.deltaTime);

                curHasAdLoading = curHasAdLoading || ad.isLoadingAd;

                if (ad.nextLoadAttempt <= 0 && !ad.isLoadingAd)
                {
                    totalWeight += ad.GetAdWeight();
                    SkyDebug.Log("[SkyAdsAppLovinExt].OnUpdate Load Candidate: " + ad.GetType());
                }
            }

            // Stops if candidates have no positive total weight or any ad is still loading, so a
            // new load starts only when no other load is in flight.
            if (!(totalWeight > 0) || curHasAdLoading)
                return;

            // The same subtract-until-zero draw as GetNextAdByWeight, over the candidates in list
            // order.
            float rndValue = UnityEngine.Random.Range(0, totalWeight);

            foreach (SkyAppLovinAd ad in subWorker.skyAppLovinAds)
            {
                if (ad.nextLoadAttempt <= 0 && !ad.isLoadingAd)
                {
                    rndValue -= ad.GetAdWeight();
                    if (rndValue <= 0)
                    {
                        SkyDebug.Log("[SkyAdsAppLovinSubWorkerExt].OnUpdate Loading: " + ad.GetType());
                        ad.LoadAd();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Bottom inset equals the banner height multiplied by screen density when density is 0 or
        /// more. For example, 50 × 2.0 gives 100. A negative density leaves the raw height.
        /// </summary>
        public static UIEdgeInsets GetEdgeInsets(SkyAdsApplovinSubWorker subWorker)
        {
            float bannerAdHeight = subWorker.GetMaxAdaptiveBannerHeight();
            SkyDebug.Log("[SkyAdsApplovinSubWorkerExt].GetEdgeInsets Height: " + bannerAdHeight);
            float screenDensity = subWorker.GetMaxAdaptiveBannerScreenDensity();
            SkyDebug.Log("[SkyAdsApplovinSubWorkerExt].GetEdgeInsets screenDensity: " + screenDensity);

            if (screenDensity >= 0)
            {
                bannerAdHeight *= screenDensity;
                SkyDebug.Log("[SkyAdsApplovinSubWorkerExt].GetEdgeInsets new height: " + bannerAdHeight);
            }
            return new UIEdgeInsets(0, 0, bannerAdHeight, 0);
        }
    }
}
