/*
 * Routes ad display and ad loading across a sub-worker's list of AppLovin ad providers. ShowAd
 * chooses one provider to display, by an interstitial-first rule for forced calls, by eCPM
 * comparison, by rewarded-only config, or by random weighting, and reports FAILED when the choice
 * is missing or not ready. OnUpdate must run every frame: it registers provider callbacks once the
 * shared static init state reaches 2, then advances each provider's timers and starts loads. In
 * the eCPM mode every provider loads on its own; otherwise at most one load is started per frame.
 */
using UnityEngine;
using System;
using System.Linq;
using Miraren.Ads;
using Miraren.TravellersCafe.Template;
using Miraren.Util.Config;

namespace Miraren.Ads
{
    public static class SkyAdsApplovinSubWorkerExt
    {
        /// <summary>
        /// Only one display callback may be pending across all providers, so any left over from an
        /// earlier call is resolved with ALREADY_SHOWING before a new provider is picked. When no
        /// ready provider is found, doneCallback runs synchronously before ShowAd returns.
        /// </summary>
        public static void ShowAd(SkyAdsApplovinSubWorker subWorker, string adViewContext, Action<AdViewState> doneCallback)
        {
#pragma warning disable 0618
            //Make sure all callbacks are cleared before proceeding
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                // Each stale callback is fired and then nulled, so a caller waiting on it is not
                // left hanging and it cannot be fired twice.
                if (adProvider.doneCallback != null) {
                    SkyDebug.LogError("[SkyAppLovinMaxAdsSubWorker].ShowAd HAS_PREVIOUS_CALLBACK");
                    adProvider.doneCallback(AdViewState.ALREADY_SHOWING);
                    adProvider.doneCallback = null;
                }
            }

            SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd with context: "+adViewContext);
            SkyAppLovinAd targetAd = null;
            // The branches are checked in order: forced context first, then the eCPM config flag,
            // then rewarded-only, then weights. The forced branch wins even when the eCPM flag is
            // also set.
            if (adViewContext == "ForcedInter") {
                //If forced, prioritize interstitials
                targetAd = subWorker.skyAppLovinAds.FirstOrDefault<SkyAppLovinAd>(adProvider => adProvider is SkyAppLovinAdRI);
                SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd Forced Context, picking interstitial");
            }
            else if (ConfigUtilExt.GetAdMon1_IsECPMx2())
            {
                targetAd = GetNextAdByECPM(subWorker);
            }
            else if (ConfigUtilExt.GetAdMon1_IsRVOnly())
            {
                //If is RV only, prioritize RV
                targetAd = subWorker.skyAppLovinAds.FirstOrDefault<SkyAppLovinAd>(adProvider => adProvider is SkyAppLovinAdRV);
            }
            else
            {
                //Else,use legacy weights
                {
                    targetAd = GetNextAdByWeight(subWorker);
                }
            }

            SkyDebug.Log("[SkyAdsAppLovinSubWorkerExt].ShowAd Is targetAd: "+targetAd);
            SkyDebug.Log("[SkyAdsAppLovinSubWorkerExt].ShowAd isTargetAdReady: "+(targetAd == null ? "N/A" : targetAd.IsAdReady().ToString() ));

            // A provider that has lost readiness since selection is rejected here too, so
            // selection paths that ignore readiness end in FAILED rather than a call to ShowAd on
            // an empty provider.
            if (targetAd == null || !targetAd.IsAdReady()) {
                Debug.LogError("[SkyAdsAppLovinSubWorkerExt].ShowAd failed to find valid target ad");
                doneCallback(AdViewState.FAILED); return;
            }

            SkyDebug.Log("[SkyAdsApplovinWorkerExt].ShowAd Type Picked: "+targetAd.GetType()?.ToString());
            targetAd.ShowAd(adViewContext, doneCallback);
        }

        /// <summary>
        /// Picks among providers with positive weight that are ready, with chance in proportion to
        /// weight. Example: RI weight 2 and RV weight 1 give a total of 3; a draw of 1.5 leaves
        /// -0.5 after RI, so RI is picked; a draw of 2.5 leaves 0.5 after RI and -0.5 after RV, so
        /// RV is picked. When nothing qualifies the total stays 0 and null is returned.
        /// </summary>
        static SkyAppLovinAd GetNextAdByWeight(SkyAdsApplovinSubWorker subWorker)
        {
            float totalLoadWeight = 0;
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                if (adProvider.GetAdWeight() > 0 && adProvider.IsAdReady()) {
                    totalLoadWeight += adProvider.GetAdWeight();
                }
            }

            // The float overload of Random.Range includes both ends, so a draw equal to the total
            // still ends at or below zero on the last candidate.
            float adWeightSum = UnityEngine.Random.Range(0, totalLoadWeight);
            SkyAppLovinAd targetAd = null;
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                if (adProvider.GetAdWeight() > 0 && adProvider.IsAdReady()) {
                    adWeightSum -= adProvider.GetAdWeight();
                    if (adWeightSum <= 0) {
                        targetAd = adProvider;
                        break;
                    }
                }
            }
            return targetAd;
        }

        static SkyAppLovinAdRI GetSkyAppLovinAdRI(SkyAdsApplovinSubWorker subWorker)
        {
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                if (adProvider is SkyAppLovinAdRI) {
                    return adProvider as SkyAppLovinAdRI;
                }
            }
            return null;
        }

        static SkyAppLovinAdRV GetSkyAppLovinAdRV(SkyAdsApplovinSubWorker subWorker)
        {
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                if (adProvider is SkyAppLovinAdRV) {
                    return adProvider as SkyAppLovinAdRV;
                }
            }
            return null;
        }

        /// <summary>
        /// A ready RV provider beats a ready RI provider only when its loaded eCPM is at least
        /// double. Example: RI at 4.0 and RV at 7.9 returns RI; RV at 8.0 returns RV. If only one
        /// is ready it is returned, and null if neither is.
        /// </summary>
        static SkyAppLovinAd GetNextAdByECPM(SkyAdsApplovinSubWorker subWorker)
        {
            SkyAppLovinAdRI ri = SkyAdsApplovinSubWorkerExt.GetSkyAppLovinAdRI(subWorker);
            SkyAppLovinAdRV rv = SkyAdsApplovinSubWorkerExt.GetSkyAppLovinAdRV(subWorker);

            if (ri.IsAdReady() && rv.IsAdReady()) {
                SkyDebug.Log(string.Format("[SkyAdsAppLovinSubWorker].GetNextAdByECPM ri eCPM: ${0} vs rv eCPM: ${1}", ri.loadedEcpm, rv.loadedEcpm));
                if (rv.loadedEcpm >= ri.loadedEcpm * 2) {
                    SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning rv");
                    return rv;
                } else {
                    SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning ri");
                    return ri;
                }
            } else if (ri.IsAdReady()) {
                SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning ri as that's the only ready");
                return ri;
            } else if (rv.IsAdReady()) {
                SkyDebug.Log("[SkyAdsAppLovinSubWorker].GetNextAdByECPM returning rv as that's the only one ready");
                return rv;
            }
            return null;
        }

        public static void OnUpdate(SkyAdsApplovinSubWorker subWorker)
        {
            // State 2 is turned into 3 in the same frame, so InitCallbacks runs once per provider.
            // Loading is skipped until state 3 is reached, so no load starts before callbacks
            // exist.
            if (SkyAdsApplovinSubWorker.appLovinInitState == 2) {
                foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                    adProvider.InitCallbacks();
                }
                SkyAdsApplovinSubWorker.appLovinInitState = 3;
            }

            if (SkyAdsApplovinSubWorker.appLovinInitState != 3) {
                //Haven't initialized
                return;
            }

            if (ConfigUtilExt.GetAdMon1_IsECPMx2()) {
                OnUpdateByEcpm(subWorker);
            } else {
                OnUpdateByWeight(subWorker);
            }
        }

        /// <summary>
        /// Each provider gets the frame delta through its own OnUpdate first. It is then sent to
        /// load once its nextLoadAttempt has reached zero or below, and only if it is neither
        /// loading nor holding a ready ad, so several providers can be loading at once.
        /// </summary>
        static void OnUpdateByEcpm(SkyAdsApplovinSubWorker subWorker)
        {
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                adProvider.OnUpdate(Time.deltaTime);
                if (adProvider.nextLoadAttempt <= 0 && !adProvider.isLoadingAd && !adProvider.IsAdReady()) {
                    adProvider.LoadAd();
                }
            }
        }

        /// <summary>
        /// Candidates are providers whose nextLoadAttempt has reached zero or below and that are
        /// not loading. Readiness is not checked here, so a provider that already holds an ad can
        /// still be drawn.
        /// </summary>
        static void OnUpdateByWeight(SkyAdsApplovinSubWorker subWorker)
        {
            float totalLoadWeight = 0;
            bool isLoadingAnyAds = false;
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                adProvider.OnUpdate(Time.deltaTime);
                isLoadingAnyAds = isLoadingAnyAds || adProvider.isLoadingAd;
                
                if (adProvider.nextLoadAttempt <= 0 && !adProvider.isLoadingAd) {
                    totalLoadWeight += adProvider.GetAdWeight();
                    SkyDebug.Log("[SkyAdsAppLovinExt].OnUpdate Load Candidate: "+ adProvider.GetType());
                }
            }

            // Nothing is started while any provider is still loading or while no candidate has
            // positive weight, so weighted loads run one at a time.
            if (totalLoadWeight <= 0 || isLoadingAnyAds) { return; }

            // Uses the same subtract-until-zero draw as GetNextAdByWeight. The return after LoadAd
            // limits each frame to a single started load.
            float adWeightSum = UnityEngine.Random.Range(0, totalLoadWeight);
            foreach (SkyAppLovinAd adProvider in subWorker.skyAppLovinAds) {
                if (adProvider.nextLoadAttempt <= 0 && !adProvider.isLoadingAd) {
                    adWeightSum -= adProvider.GetAdWeight();
                    if (adWeightSum <= 0) {
                        SkyDebug.Log("[SkyAdsAppLovinSubWorkerExt].OnUpdate Loading: "+adProvider.GetType());
                        adProvider.LoadAd();
                        return;
                    }
                }
            }
        }
    }
}
