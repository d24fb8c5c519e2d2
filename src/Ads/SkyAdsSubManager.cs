/*
 * Builds its three ad workers in Awake, wires their cross-callbacks and ticks each one every
 * Update. ShowAd runs SkyAdsSubManagerExt.ShowAd as a coroutine on this component. A per-API
 * counter dictionary tracks calls in flight, and HasOngoingApi reports whether any counter is
 * above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.Ads
{
    /// <summary>
    /// Shows ads through its workers (AppLovin MAX, ironSource, cross-promo), ticks them each frame and counts
    /// the ad calls in flight.
    /// </summary>
    public partial class SkyAdsSubManager : MonoBehaviour
    {
        const string API_SHOWING_ADS = "ShowingAds";

        /// <summary>
        /// Order of addition sets the order of ticking and of the Find and Exists lookups.
        /// </summary>
        readonly List<SkyAdsSubWorker> subWorkers = new List<SkyAdsSubWorker>();
        /// <summary>
        /// Missing keys read as zero through NumApiCalls; values are not clamped, so start, end,
        /// end leaves -1, which HasOngoingApi treats as idle.
        /// </summary>
        readonly Dictionary<string, int> apiCalls = new Dictionary<string, int>();

        /// <summary>
        /// Set when the player owns the no-ads perk.
        /// </summary>
        public bool hasNoAdsPerk;
        public Action onNetworkAdShowed;

        void Awake()
        {
            subWorkers.Add(new SkyAdsApplovinSubWorker());
            SkyAdsIronSourceSubWorker ironSourceSubWorker = new SkyAdsIronSourceSubWorker();
            subWorkers.Add(ironSourceSubWorker);
            // An ironSource ad that fails to show is logged to GameAnalytics.
            foreach (SkyGameAnalyticsMMPProvider mmp in GetComponent<SkyAnalyticsSubManager>().mmps.OfType<SkyGameAnalyticsMMPProvider>())
            {
                // The mmps list is read once in Awake, so only providers present then get this
                // handler; with none, ironSource show failures are not logged here.
                ironSourceSubWorker.onAdViewFailed += mmp.LogAdShowFailed;
            }
            SkyAdsCrossPromoSubWorker crossPromoSubWorker = new SkyAdsCrossPromoSubWorker();
            subWorkers.Add(crossPromoSubWorker);
            // A network ad shown brings the cross-promo takeover nearer.
            onNetworkAdShowed += crossPromoSubWorker.OnShowedOtherAd;
        }

        void Update()
        {
            foreach (SkyAdsSubWorker worker in subWorkers)
            {
                worker.OnUpdate();
            }
        }

        public void ShowAd(string adViewContext, Action<AdViewState> doneCallback)
        {
            // The coroutine belongs to this MonoBehaviour, so destroying it or deactivating its
            // GameObject stops the show flow.
            StartCoroutine(SkyAdsSubManagerExt.ShowAd(this, adViewContext, doneCallback));
        }

        public bool IsCanSkipAds()
        {
            return hasNoAdsPerk;
        }

        public int NumApiCalls(string api)
        {
            return apiCalls.TryGetValue(api, out int count) ? count : 0;
        }

        public bool HasOngoingApi()
        {
            foreach (int count in apiCalls.Values)
            {
                if (count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void OnStartWatchAds()
        {
            apiCalls[API_SHOWING_ADS] = NumApiCalls(API_SHOWING_ADS) + 1;
        }

        public void OnEndWatchAds()
        {
            apiCalls[API_SHOWING_ADS] = NumApiCalls(API_SHOWING_ADS) - 1;
        }

        public List<SkyAdsSubWorker> GetSubWorkers()
        {
            return subWorkers;
        }

        public SkyAdsSubWorker GetSubWorkerByType(Type type)
        {
            // Exact type match: a subclass of the requested type is not returned; the result is
            // null when none match.
            return subWorkers.Find(worker => worker.GetType() == type);
        }

        public bool IsAnyNonCrossPromoReady()
        {
            // Cross-promo is excluded, so this is true only when a network worker such as AppLovin
            // or ironSource reports ready.
            return subWorkers.Exists(worker => !(worker is SkyAdsCrossPromoSubWorker) && worker.IsAdReady());
        }
    }
}
