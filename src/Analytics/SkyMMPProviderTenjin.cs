/*
 * Tenjin provider whose init connects the SDK and whose impression, star, tutorial and purchase
 * calls all pass this instance to SkyMMPProviderTenjinExt. The SDK object lives in one static
 * field that every instance shares.
 */
namespace Miraren.Analytics
{
    /// <summary>
    /// Tenjin attribution; one SDK instance per process, made on first use.
    /// </summary>
    public class SkyMMPProviderTenjin : SkyMMPProvider
    {
        /// <summary>
        /// Static, so all provider instances see the same SDK object.
        /// </summary>
        static BaseTenjin tenjin;

        public static BaseTenjin GetTenjinInstance()
        {
            // Created on the first call and returned unchanged on every later call.
            return tenjin ??= new BaseTenjin();
        }

        public override void MMPInit() => ConnectTenjin();

        public override void LogAdImpression(SkyAnalyticsAdImpression impression) => SkyMMPProviderTenjinExt.LogAdImpression(this, impression);

        public void ConnectTenjin() => SkyMMPProviderTenjinExt.ConnectTenjin(this);

        public void LogStars(long oldStarLvl, long newStarLvl) => SkyMMPProviderTenjinExt.LogStars(this, oldStarLvl, newStarLvl);

        public void LogTutorialComplete(string tutorialId) => SkyMMPProviderTenjinExt.LogTutorialComplete(this, tutorialId);

        public void LogPurchase(string productId, decimal price, string currencyCode, string transactionId, string receipt) => SkyMMPProviderTenjinExt.LogPurchase(this, productId, price, currencyCode, transactionId, receipt);

        public void LogFirstPurchase() => SkyMMPProviderTenjinExt.LogFirstPurchase(this);
    }
}
