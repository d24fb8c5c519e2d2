/*
 * Adapts ironSource rewarded video to the SkyAdsSubWorker interface. Readiness depends only on the
 * availability short, which starts UNKNOWN. ShowAd keeps the done callback, builds one impression
 * and fires the show events against it in a fixed order. Those events and the frame tick all go to
 * SkyIronSourceAdsSubWorkerExt, which reaches this worker's state through its public fields.
 */
using System;
using Miraren.Analytics;
using SkyUtility;

namespace Miraren.Ads
{
    /// <summary>
    /// ironSource rewarded videos. The SDK's show, reward and close callbacks go through
    /// SkyIronSourceAdsSubWorkerExt, which reports the result to doneCallback a few frames later.
    /// </summary>
    public class SkyAdsIronSourceSubWorker : SkyAdsSubWorker
    {
        public Action<AdViewState> doneCallback;
        /// <summary>
        /// Stored as a short holding an AvailableState value, hence the casts; starting at UNKNOWN
        /// keeps IsAdReady false until another value is written.
        /// </summary>
        public short isRewardedVideoAvailable = (short)AvailableState.UNKNOWN;
        /// <summary>
        /// Multicast: SkyAdsSubManager adds one handler per GameAnalytics provider, and it stays
        /// null if none were added.
        /// </summary>
        public Action<SkyAnalyticsAdImpression> onAdViewFailed;

        public SkyAdsIronSourceSubWorker()
        {
            // Runs in the constructor, so every new worker calls the bridge's Init again.
            SkyIronSourceBridge.Init();
        }

        public override bool IsAdReady()
        {
            return isRewardedVideoAvailable == (short)AvailableState.AVAILABLE;
        }

        /// <summary>
        /// The stand-in SDK plays the video at once: it opens, rewards and closes, or fails to show when
        /// the SDK has no fill.
        /// </summary>
        public override void ShowAd(string adViewContext, Action<AdViewState> doneCallback)
        {
            OnPreShowAd();
            // Stored before any event fires so the helper handlers can reach it when they report
            // the result.
            this.doneCallback = doneCallback;
            // A fresh GUID per call ties the open, reward and close events, or the fail and close
            // events, of this one show together.
            SkyAnalyticsAdImpression impression = new SkyAnalyticsAdImpression
            {
                guid = Guid.NewGuid().ToString(),
                platform = "ironSource",
                network = "ironSource",
                adType = "REWARDED",
                adViewContext = adViewContext
            };
            if (!IronSource.Agent.isRewardedVideoAvailable())
            {
                // Close still follows the failure, so the closing path runs whether or not the ad
                // played; the return skips the open and reward events.
                OnRewardedVideoOnAdShowFailedEvent(509, "No fill", impression);
                OnRewardedVideoOnAdClosedEvent(impression);
                return;
            }
            // Order matters: open, then reward, then close, the sequence of a completed view.
            OnRewardedVideoOnAdOpenedEvent(impression);
            OnRewardedVideoOnAdRewardedEvent(impression);
            OnRewardedVideoOnAdClosedEvent(impression);
        }

        public void OnPreShowAd() => SkyIronSourceAdsSubWorkerExt.OnPreShowAd(this);

        public override void OnUpdate() => SkyIronSourceAdsSubWorkerExt.OnUpdate(this);

        public void OnRewardedAdAvailable() => SkyIronSourceAdsSubWorkerExt.OnRewardedAdAvailable(this);

        public void OnRewardedAdUnAvailable() => SkyIronSourceAdsSubWorkerExt.OnRewardedAdUnAvailable(this);

        public void OnRewardedVideoOnAdShowFailedEvent(int code, string msg, SkyAnalyticsAdImpression info) => SkyIronSourceAdsSubWorkerExt.OnRewardedVideoOnAdShowFailedEvent(this, code, msg, info);

        public void OnRewardedVideoOnAdOpenedEvent(SkyAnalyticsAdImpression adInfo) => SkyIronSourceAdsSubWorkerExt.OnRewardedVideoOnAdOpenedEvent(this, adInfo);

        public void OnRewardedVideoOnAdClosedEvent(SkyAnalyticsAdImpression adInfo) => SkyIronSourceAdsSubWorkerExt.OnRewardedVideoOnAdClosedEvent(this, adInfo);

        public void OnRewardedVideoOnAdRewardedEvent(SkyAnalyticsAdImpression adInfo) => SkyIronSourceAdsSubWorkerExt.OnRewardedVideoOnAdRewardedEvent(this, adInfo);
    }
}
