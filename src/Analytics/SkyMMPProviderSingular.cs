/*
 * Sends analytics to Singular. Most methods forward to SkyMMPProviderSingularExt with this
 * instance. OnCCPAOptOutChanged is handled here: it keeps the choice in isCCPAOptOut and also
 * pushes it to the SDK as a global property. isInitialized is static, so all instances share it
 * for the whole process.
 */
namespace Miraren.Analytics
{
    /// <summary>
    /// Singular attribution; the SDK is started once per process (isInitialized).
    /// </summary>
    public class SkyMMPProviderSingular : SkyMMPProvider
    {
        public static bool isInitialized;
        public bool isCCPAOptOut;

        public override void MMPInit() => SkyMMPProviderSingularExt.MMPInit(this);

        public override void LogAdImpression(SkyAnalyticsAdImpression impression) => SkyMMPProviderSingularExt.LogAdImpression(this, impression);

        /// <summary>
        /// An opted-out player's data is marked as not for sale on every later event.
        /// </summary>
        public void OnCCPAOptOutChanged(bool isOptOut)
        {
            isCCPAOptOut = isOptOut;
            // The flag is sent through bool.ToString(), so the property value is the string "True"
            // or "False".
            SingularSDK.SetGlobalProperty("CCPAOptOut", isOptOut.ToString(), true);
        }

        public void DebugLog(string msg) => LogMsg(msg);

        public void LogStars(long oldStarLvl, long newStarLvl) => SkyMMPProviderSingularExt.LogStars(this, oldStarLvl, newStarLvl);

        public void LogTutorialComplete(string tutorialId) => SkyMMPProviderSingularExt.LogTutorialComplete(this, tutorialId);

        public void LogFirstPurchase() => SkyMMPProviderSingularExt.LogFirstPurchase(this);

        public bool IsLogAndVerifyPurchaseWithSingular() => SkyMMPProviderSingularExt.IsLogAndVerifyPurchaseWithSingular(this);

        /// <summary>
        /// Same before and after shape as the Firebase provider: old and new values for the IAP
        /// figure and for the total.
        /// </summary>
        public void LogNetRevChangedIAP(long oldIAPRev1000, long newIAPRev1000, long totalOldRev1000, long totalNewRev1000) => SkyMMPProviderSingularExt.LogNetRevChangedIAP(this, oldIAPRev1000, newIAPRev1000, totalOldRev1000, totalNewRev1000);

        public void LogNetRevChangedAds(long oldAdsRev1000, long newAdsRev1000, long totalOldRev1000, long totalNewRev1000) => SkyMMPProviderSingularExt.LogNetRevChangedAds(this, oldAdsRev1000, newAdsRev1000, totalOldRev1000, totalNewRev1000);

        public void LogPurchase(string productId, decimal price, string currencyCode, string transactionId, string receipt) => SkyMMPProviderSingularExt.LogPurchase(this, productId, price, currencyCode, transactionId, receipt);
    }
}
