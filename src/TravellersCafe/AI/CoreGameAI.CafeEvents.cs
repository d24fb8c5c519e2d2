using System;
using Miraren.Ads;

namespace Miraren.TravellersCafe.AI
{
    public partial class CoreGameAI
    {
        /// <summary>
        /// Shows a rewarded ad for the placement adViewContext (category says what it rewards) and answers
        /// doneCallback with whether it was watched to the end.
        /// </summary>
        public void WatchAd(string adViewContext, SkyAdsCategory category, Action<bool> doneCallback)
        {
            SkyAdsSubManager adsSubManager = MetaManager.instance?.GetSubManager<SkyAdsSubManager>();
            if (adsSubManager == null)
            {
                SkyDebug.LogWarning($"[CoreGameAI].WatchAd no ads sub manager for {adViewContext} ({category})");
                doneCallback?.Invoke(false);
                return;
            }
            SkyDebug.Log($"[CoreGameAI].WatchAd {adViewContext} ({category})");
            adsSubManager.ShowAd(adViewContext, state => doneCallback?.Invoke(state == AdViewState.WatchAdsSuccess));
        }
    }
}
