/*
 * Runs one ad-watch request as a Unity coroutine and reports a single AdViewState through
 * doneCallback. Skippable ads succeed at once, an ongoing API call fails at once, and the Windows
 * editor simulates a three-second watch. Otherwise up to two ready sub-workers are tried, each
 * chosen by weight from a local copy and removed from it after use. Music and sound effects are
 * muted around each attempt, and the coroutine yields each frame until the worker's callback
 * supplies a result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Miraren.Ads;
using Miraren.TravellersCafe.Audio;
using Miraren.Util;

namespace Miraren.Ads
{
    public static class SkyAdsSubManagerExt
    {
        /// <summary>
        /// Must be run with StartCoroutine. doneCallback is invoked on every path before the
        /// coroutine ends, provided the worker's callback eventually fires.
        /// </summary>
        public static IEnumerator ShowAd(SkyAdsSubManager subManager, string adViewContext, Action<AdViewState> doneCallback)
        {
            if (subManager.IsCanSkipAds())
            {
                SkyDebug.Log("[SkyAdsSubManager].ShowAd Is Can Skip Ads, so ads watching is successful");
                doneCallback(AdViewState.SUCCESS);
                yield break;
            }

            if (subManager.HasOngoingApi())
            {
                SkyDebug.Log("[SkyAdsSubManager].ShowAd Number of ShowAds API Call: " + subManager.NumApiCalls("ShowingAds"));
                SkyDebug.LogError("[SkyAdsSubManager].ShowAd Failed Because Ongoing API");
                doneCallback(AdViewState.FAILED);
                yield break;
            }

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // The editor path still calls OnStartWatchAds and OnEndWatchAds and shows loading,
                // so game code reacting to ad watching can be exercised without an SDK.
                MetaManager.instance.LoadingStart("Fake_Ads");
                subManager.OnStartWatchAds();
                yield return new WaitForSeconds(3.0f);
                subManager.OnEndWatchAds();
                MetaManager.instance.LoadingEnd("Fake_Ads");
                doneCallback(AdViewState.SUCCESS);
                yield break;
            }

            {
#pragma warning disable
                // The list is copied so that removing tried workers does not change the
                // sub-manager's own list.
                List<SkyAdsSubWorker> subWorkers = new List<SkyAdsSubWorker>(subManager.GetSubWorkers());//Create local copy, which we can pop to figure out which workers weve tried
                AudioSubManager audioSubManager = MetaManager.instance.GetSubManager<AudioSubManager>();
                MusicController musicCtrl = audioSubManager.GetController<MusicController>();
                SfxController sfxCtrl = audioSubManager.GetController<SfxController>();
                AdViewState? adViewState = null;

                int maxTries = 2;
                for (int iTry = 0; iTry < maxTries; ++iTry)
                {
                    SkyAdsSubWorker worker = GetSubWorkerByWeight(subWorkers);
                    if (worker != null)
                    {
                        SkyDebug.Log(string.Format("[SkyAdsSubManagerExt].ShowAd Attempt {0}/{1} worker: {2}", iTry + 1, maxTries, worker.GetType()));
                        
                        subWorkers.Remove(worker);
                        // Cleared before each attempt so the wait loop below blocks until this
                        // worker's callback runs. If a later iteration finds no worker, the
                        // earlier attempt's result is kept.
                        adViewState = null;

                        //Set onwatch ad callbacks
                        subManager.OnStartWatchAds();
                        // Audio is muted before the ad starts. The callback re-applies each
                        // controller's own GetIsUnmute value with true as the second argument
                        // instead of forcing sound on.
                        musicCtrl.SetIsUnmute(false, false);
                        sfxCtrl.SetIsUnmute(false, false);

                        worker.ShowAd(adViewContext, (AdViewState result) => {
                            subManager.OnEndWatchAds();
                            musicCtrl.SetIsUnmute(musicCtrl.GetIsUnmute(), true);
                            sfxCtrl.SetIsUnmute(sfxCtrl.GetIsUnmute(), true);
                            adViewState = result;
                        });

                        //Wait for result
                        while (adViewState == null)
                        {
                            yield return null;
                        }

                        if (adViewState == AdViewState.SUCCESS)
                        {
                            SkyDebug.Log(string.Format("[SkyAdsSubManagerExt].ShowAd Attempt {0}/{1} worker: {2} State: Success", iTry + 1, maxTries, worker.GetType()));
                            break;
                        }
                    }
                }

                // Example: the first worker returns FAILED and no other worker is ready; the
                // second iteration finds nothing, so the FAILED from the first attempt is passed
                // on. FAILED is used here only when no worker was ever attempted.
                if (adViewState == null)
                {
                    //No valid ads were available
                    doneCallback(AdViewState.FAILED);
                }
                else
                {
                    //Ad show was attempted, so fire a callback to indicate the ads callback resolved
                    doneCallback(adViewState.Value);
                }
            }
        }

        /// <summary>
        /// Considers only workers that are ready and have positive weight; returns null when the
        /// list is empty or the valid weights sum to zero.
        /// </summary>
        static SkyAdsSubWorker GetSubWorkerByWeight(List<SkyAdsSubWorker> workers)
        {
            if (workers.Count <= 0) { return null; }

            List<SkyAdsSubWorker> validWorkers = new List<SkyAdsSubWorker>();
            int totalWeight = 0;
            for (int i = 0; i < workers.Count; ++i)
            {
                if (workers[i].IsAdReady() && workers[i].GetWeight() > 0)
                {
                    totalWeight += workers[i].GetWeight();
                    validWorkers.Add(workers[i]);
                }
            }

            if (totalWeight <= 0) { return null; }

            // The int overload excludes its upper bound, so target runs from 0 to totalWeight
            // inclusive. Example: weights 3 and 1 give a total of 4; targets 0 to 3 reach zero or
            // below on the first worker, and only 4 reaches the second.
            int target = UnityEngine.Random.Range(0, totalWeight + 1);
            for (int i = 0; i < validWorkers.Count; ++i)
            {
                if (validWorkers[i].GetWeight() > 0)
                {
                    target -= validWorkers[i].GetWeight();
                    if (target <= 0) { return validWorkers[i]; }
                }
            }

            return null;
        }
    }
}
