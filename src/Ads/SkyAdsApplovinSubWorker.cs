using System;
using System.Collections.Generic;
using Miraren.UI;

namespace Miraren.Ads
{
    /// <summary>
    /// AppLovin MAX: an interstitial and a rewarded ad that load and show through SkyAdsApplovinSubWorkerExt,
    /// and a banner. appLovinInitState is 2 once the SDK has initialized and 3 once the ads' callbacks are set;
    /// the stand-in SDK initializes as soon as the worker is made.
    /// </summary>
    public class SkyAdsApplovinSubWorker : SkyAdsSubWorker
    {
        public static int appLovinInitState;

        public List<SkyAppLovinAd> skyAppLovinAds = new List<SkyAppLovinAd> { new SkyAppLovinAdRI(), new SkyAppLovinAdRV() };
        public SkyApplovinBanner skyApplovinBanner = new SkyApplovinBanner();

        public SkyAdsApplovinSubWorker()
        {
            appLovinInitState = 2;
        }

        public override bool IsAdReady()
        {
            return skyAppLovinAds.Exists(ad => ad.IsAdReady());
        }

        public override void ShowAd(string adViewContext, Action<AdViewState> doneCallback) => SkyAdsApplovinSubWorkerExt.ShowAd(this, adViewContext, doneCallback);

        public override void OnUpdate() => SkyAdsApplovinSubWorkerExt.OnUpdate(this);

        public UIEdgeInsets GetEdgeInsets() => SkyAdsApplovinSubWorkerExt.GetEdgeInsets(this);

        public float GetMaxAdaptiveBannerHeight()
        {
            return skyApplovinBanner.height;
        }

        public float GetMaxAdaptiveBannerScreenDensity()
        {
            return skyApplovinBanner.screenDensity;
        }
    }

    /// <summary>
    /// The MAX banner: it loads when its retry timer runs out and stays loaded; with no fill it retries later.
    /// Height is in density-independent pixels as MAX reports it.
    /// </summary>
    public class SkyApplovinBanner
    {
        const float LOAD_RETRY_SEC = 10f;

        public float height = 50f;
        public float screenDensity = 1f;
        public bool isNoFill;
        public bool isLoaded;
        public float nextLoadAttempt;

        public void OnUpdate(float deltaTime)
        {
            if (isLoaded)
            {
                return;
            }
            nextLoadAttempt -= deltaTime;
            if (nextLoadAttempt <= 0)
            {
                isLoaded = !isNoFill;
                nextLoadAttempt = isLoaded ? 0 : LOAD_RETRY_SEC;
            }
        }
    }
}
