/*
 * Tapjoy provider for the cafe's analytics. Init connects the offerwall sub-manager when the
 * MetaManager has one. Ad impressions are only written to the local log. Milestone and purchase
 * calls pass this instance to SkyMMPProviderTapjoyExt.
 */
namespace Miraren.Analytics
{
    /// <summary>
    /// Tapjoy milestones and purchases, sent through the offerwall sub-manager.
    /// </summary>
    public class SkyMMPProviderTapjoy : SkyMMPProvider
    {
        public override void MMPInit()
        {
            // The null-conditional call skips connecting when no offerwall sub-manager is
            // registered.
            MetaManager.instance.GetSubManager<Miraren.Ads.SkyOfferwallSubManager>()?.Connect();
        }

        /// <summary>
        /// Tapjoy takes no ad revenue.
        /// </summary>
        public override void LogAdImpression(SkyAnalyticsAdImpression impression)
        {
            LogMsg("[SkyMMPProviderTapjoy].LogAdImpression not sent: " + impression.guid);
        }

        public void LogFirstPurchase() => SkyMMPProviderTapjoyExt.LogFirstPurchase(this);

        /// <summary>
        /// Only the product, currency and price go out, with no transaction id or receipt.
        /// </summary>
        public void LogPurchase(string productId, string currencyCode, double price) => SkyMMPProviderTapjoyExt.LogPurchase(this, productId, currencyCode, price);

        public void LogStars(long oldStar, long newStar) => SkyMMPProviderTapjoyExt.LogStars(this, oldStar, newStar);

        public void LogTutorialComplete(string tutorialId) => SkyMMPProviderTapjoyExt.LogTutorialComplete(this, tutorialId);
    }
}
