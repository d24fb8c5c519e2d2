/*
 * Tracks the outcome of a rewarded IronSource video and hands it to the sub-worker's doneCallback
 * a few frames after the SDK events settle. OnPreShowAd resets the state before a show. The SDK
 * callbacks set watchAdState and a frame countdown. OnUpdate counts down while a callback is
 * pending and fires it once. Both fields are static, so all sub-workers share one pending result.
 */
using SkyUtility;
using UnityEngine;
using Miraren.Analytics;

namespace Miraren.Ads
{
    public static class SkyIronSourceAdsSubWorkerExt
    {
        private const short WATCH_AD_STATE_ERROR = -1;
        private const short WATCH_AD_STATE_WAIT = 0;
        private const short WATCH_AD_STATE_SUCCESS = 1;

        /// <summary>
        /// These are countdown lengths. WAIT is short.MaxValue, so a reward with no closed event
        /// keeps the callback pending for that many updates. ERROR leaves five updates in which a
        /// late reward can flip the result.
        /// </summary>
        private const short TRIGGER_FRAME_WAIT = 32767;
        private const short TRIGGER_FRAME_ERROR = 5;
        private const short TRIGGER_FRAME_WAIT_SUCCESS = 1;

        static short watchAdState = WATCH_AD_STATE_WAIT;
        static short watchAdTriggerFrames = TRIGGER_FRAME_WAIT;

        public static void OnPreShowAd(SkyAdsIronSourceSubWorker subWorker)
        {
            // A result that is still pending from an earlier show is reported as ERROR first, so
            // no callback is left unanswered.
            if (subWorker.doneCallback != null)
            {
                SkyDebug.LogError("[SkyIronSourceAdsSubWorker].ShowAd HAS_PREVIOUS_CALLBACK");
                subWorker.doneCallback(AdViewState.ERROR);
                subWorker.doneCallback = null;
            }

            watchAdState = WATCH_AD_STATE_WAIT;
            watchAdTriggerFrames = TRIGGER_FRAME_WAIT;
        }

        /// <summary>
        /// If the bridge instance is null, the lifted enum comparison below is false and the update
        /// carries on.
        /// </summary>
        public static void OnUpdate(SkyAdsIronSourceSubWorker subWorker)
        {
            // No status yet
            if (SkyIronSourceBridge.instance?.initState < SkyIronSourceBridge.SkyIronSourceInitState.INITIALIZED)
            {
                return;
            }

            // Availability is read from the SDK only while it is UNKNOWN; after that the
            // availability callbacks keep it current.
            if (subWorker.isRewardedVideoAvailable == (short)AvailableState.UNKNOWN)
            {
                subWorker.isRewardedVideoAvailable = (short)(IronSource.Agent.isRewardedVideoAvailable() ? AvailableState.AVAILABLE : AvailableState.UNAVAILABLE);
            }

            if (subWorker.doneCallback != null)
            {
                // The countdown only moves once some event has taken the state off WAIT.
                if (watchAdState != WATCH_AD_STATE_WAIT)
                {
                    watchAdTriggerFrames--;
                }

                // Example: a show failure sets 5 frames, so the callback fires on the fifth update
                // after it, with SUCCESS if a reward event arrived in between.
                if (watchAdState != WATCH_AD_STATE_WAIT && watchAdTriggerFrames <= 0)
                {
                    var isSuccess = watchAdState > WATCH_AD_STATE_WAIT;
                    SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}] Calling DoneCallback with: {isSuccess}");

                    subWorker.doneCallback?.Invoke(isSuccess ? AdViewState.SUCCESS : AdViewState.ERROR);
                    subWorker.doneCallback = null;

                    watchAdTriggerFrames = TRIGGER_FRAME_WAIT;
                    watchAdState = WATCH_AD_STATE_WAIT;
                }
            }
        }

        #region Callback
        public static void OnRewardedAdAvailable(SkyAdsIronSourceSubWorker worker)
        {
            SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}].OnRewardedAdAvailable");
            worker.isRewardedVideoAvailable = (short)AvailableState.AVAILABLE;
        }

        public static void OnRewardedAdUnAvailable(SkyAdsIronSourceSubWorker worker)
        {
            SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}].OnRewardedAdUnAvailable");
            worker.isRewardedVideoAvailable = (short)AvailableState.UNAVAILABLE;
        }

        public static void OnRewardedVideoOnAdShowFailedEvent(SkyAdsIronSourceSubWorker subWorker, int code, string msg, SkyAnalyticsAdImpression info)
        {
            // State becomes ERROR, so the 5-frame countdown starts; a late reward can still set
            // success.
            watchAdTriggerFrames = TRIGGER_FRAME_ERROR;
            watchAdState = WATCH_AD_STATE_ERROR;

            subWorker.onAdViewFailed?.Invoke(info);
        }

        public static void OnRewardedVideoOnAdOpenedEvent(SkyAdsIronSourceSubWorker worker, SkyAnalyticsAdImpression adInfo)
        {
            SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}].OnRewardedVideoOnAdOpenedEvent");
        }

        public static void OnRewardedVideoOnAdClosedEvent(SkyAdsIronSourceSubWorker worker, SkyAnalyticsAdImpression adInfo)
        {
            SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}].OnRewardedVideoOnAdClosedEvent");
            // If the reward already arrived, one frame is enough: the next OnUpdate decrements to
            // 0 and reports SUCCESS. Otherwise the state becomes ERROR with five frames, during
            // which a reward event can still turn it into SUCCESS.
            if (watchAdState > WATCH_AD_STATE_WAIT)
            {
                watchAdTriggerFrames = TRIGGER_FRAME_WAIT_SUCCESS;
            }
            else
            {
                watchAdTriggerFrames = TRIGGER_FRAME_ERROR;
                watchAdState = WATCH_AD_STATE_ERROR;
            }
        }

        public static void OnRewardedVideoOnAdRewardedEvent(SkyAdsIronSourceSubWorker subWorker, SkyAnalyticsAdImpression adInfo)
        {
            SkyDebug.Log($"[{nameof(SkyIronSourceAdsSubWorkerExt)}].OnRewardedVideoOnAdRewardedEvent");
            // The countdown is left as it is; the result is reported once a closed or failure
            // event has set a short countdown.
            watchAdState = WATCH_AD_STATE_SUCCESS;
        }

        #endregion
    }
}
