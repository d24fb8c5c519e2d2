namespace Miraren.Ads
{
    /// <summary>
    /// Whether an ad can be shown now. The workers keep one ad each, so a rewarded ad and an
    /// interstitial come from the same workers.
    /// </summary>
    public partial class SkyAdsSubManager
    {
        /// <summary>
        /// True when a network worker has an ad loaded; with includeCrossPromo a cross-promo ad counts too.
        /// </summary>
        public bool IsReady(bool includeCrossPromo = false)
        {
            return includeCrossPromo ? subWorkers.Exists(worker => worker.IsAdReady()) : IsAnyNonCrossPromoReady();
        }

        public bool IsInterAdReady(bool includeCrossPromo = false)
        {
            return IsReady(includeCrossPromo);
        }
    }
}
