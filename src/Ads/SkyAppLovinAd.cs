using System;
using Miraren.Analytics;

namespace Miraren.Ads
{
    /// <summary>
    /// One AppLovin MAX ad unit. A load asked for is answered by the next OnUpdate once the callbacks are set:
    /// the ad is ready, or with no fill it waits LOAD_RETRY_SEC before the next try. A shown ad plays at once,
    /// reports its impression (revenue = loadedEcpm / 1000) and is watched.
    /// </summary>
    public abstract class SkyAppLovinAd
    {
        const float LOAD_RETRY_SEC = 10f;

        public Action<AdViewState> doneCallback;
        public bool isLoadingAd;
        public float nextLoadAttempt;
        public double loadedEcpm;
        public float weight = 1f;
        public bool isNoFill;
        bool isCallbackSet;
        bool isLoaded;

        protected abstract string adType { get; }

        public float GetAdWeight()
        {
            return weight;
        }

        public bool IsAdReady()
        {
            return isLoaded;
        }

        public void InitCallbacks()
        {
            isCallbackSet = true;
        }

        public void LoadAd()
        {
            isLoadingAd = true;
        }

        public void OnUpdate(float deltaTime)
        {
            if (isLoadingAd && isCallbackSet)
            {
                isLoadingAd = false;
                isLoaded = !isNoFill;
                nextLoadAttempt = isLoaded ? 0 : LOAD_RETRY_SEC;
            }
            else if (nextLoadAttempt > 0)
            {
                nextLoadAttempt -= deltaTime;
            }
        }

        public void ShowAd(string adViewContext, Action<AdViewState> doneCallback)
        {
            this.doneCallback = doneCallback;
            isLoaded = false;
            SkyAnalyticsAdImpression impression = new SkyAnalyticsAdImpression
            {
                guid = Guid.NewGuid().ToString(),
                revenue = loadedEcpm / 1000,
                platform = "AppLovin",
                network = "AppLovin",
                adunit = adType,
                placement = adType,
                adType = adType,
                adViewContext = adViewContext
            };
            // The running game's analytics manager reports it: the cafe's (its scene has a load state), else the garden's.
            if (MetaManager.instance?.gameStateManager != null)
            {
                MetaManager.instance.GetSubManager<SkyAnalytics>()?.LogAdImpression(impression);
            }
            else
            {
                MetaManager.instance?.GetSubManager<SkyAnalyticsSubManager>()?.LogAdImpression(impression);
            }
            Action<AdViewState> callback = this.doneCallback;
            this.doneCallback = null;
            callback?.Invoke(AdViewState.WatchAdsSuccess);
        }
    }

    public class SkyAppLovinAdRI : SkyAppLovinAd
    {
        protected override string adType => "INTER";
    }

    public class SkyAppLovinAdRV : SkyAppLovinAd
    {
        protected override string adType => "REWARDED";
    }
}
