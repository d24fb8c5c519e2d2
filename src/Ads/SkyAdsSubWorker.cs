using System;

namespace Miraren.Ads
{
    /// <summary>
    /// One ad source of SkyAdsSubManager: it says whether an ad is ready, how often it should be picked, shows
    /// an ad and is ticked each frame.
    /// </summary>
    public abstract partial class SkyAdsSubWorker
    {
        public int weight = 1;

        public int GetWeight()
        {
            return weight;
        }

        public abstract bool IsAdReady();

        public abstract void ShowAd(string adViewContext, Action<AdViewState> doneCallback);

        public abstract void OnUpdate();
    }
}
