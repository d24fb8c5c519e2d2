using System;

namespace Miraren.Ads
{
    /// <summary>
    /// House ads for the studio's other apps. Never picked by weight: it takes over a network ad or stands in
    /// when none could be shown (SkyAdsSubManagerExt).
    /// </summary>
    public class SkyAdsCrossPromoSubWorker : SkyAdsSubWorker
    {
        public Action doneCallback;

        public SkyAdsCrossPromoSubWorker()
        {
            weight = 0;
        }

        public override bool IsAdReady() => SkyAdsCrossPromoSubWorkerExt.IsAdReady(this);

        public override void ShowAd(string adViewContext, Action<AdViewState> doneCallback)
        {
            ShowAdWithMode(adViewContext, () => doneCallback(AdViewState.WatchAdsSuccess));
        }

        public bool IsShowCrossPromoTakeOver(string adViewContext) => SkyAdsCrossPromoSubWorkerExt.IsShowCrossPromoTakeOver(this, adViewContext);

        public void ShowAdWithMode(string adViewContext, Action doneCallback) => SkyAdsCrossPromoSubWorkerExt.ShowAdWithMode(this, adViewContext, doneCallback);

        public override void OnUpdate() => SkyAdsCrossPromoSubWorkerExt.OnUpdate(this);

        public void OnShowedOtherAd() => SkyAdsCrossPromoSubWorkerExt.OnShowedOtherAd(this);
    }
}
