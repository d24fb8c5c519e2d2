/*
 * Sends analytics to Firebase: every method forwards to SkyMMPProviderFirebaseExt with this
 * instance, including the per-frame OnUpdate. isDirty is the only state in the class, and it is
 * public so the helper can set and read it across calls.
 */
namespace Miraren.Analytics
{
    /// <summary>
    /// Firebase analytics events, sent through SkyFirebaseAnalyticsSubManager.
    /// </summary>
    public class SkyMMPProviderFirebase : SkyMMPProvider
    {
        /// <summary>
        /// Starts false; nothing in this class sets or clears it.
        /// </summary>
        public bool isDirty;

        public override void MMPInit() => SkyMMPProviderFirebaseExt.MMPInit(this);

        public override void OnUpdate() => SkyMMPProviderFirebaseExt.OnUpdate(this);

        public override void LogAdImpression(SkyAnalyticsAdImpression impression) => SkyMMPProviderFirebaseExt.LogAdImpression(this, impression);

        public void LogFirstPurchase() => SkyMMPProviderFirebaseExt.LogFirstPurchase(this);

        public void LogPurchase(string productId, decimal price, string currencyCode, string transactionId, string receipt) => SkyMMPProviderFirebaseExt.LogPurchase(this, productId, price, currencyCode, transactionId, receipt);

        public void LogStars(long oldStarLvl, long newStarLvl) => SkyMMPProviderFirebaseExt.LogStars(this, oldStarLvl, newStarLvl);

        /// <summary>
        /// Takes old and new values for both the IAP figure and the total, so one change is sent as
        /// two before and after pairs, for example 1000 to 1500 with total 3000 to 3500.
        /// </summary>
        public void LogNetRevChangedIAP(long oldIAPRev1000, long newIAPRev1000, long totalOldRev1000, long totalNewRev1000) => SkyMMPProviderFirebaseExt.LogNetRevChangedIAP(this, oldIAPRev1000, newIAPRev1000, totalOldRev1000, totalNewRev1000);

        public void LogNetRevChangedAds(long oldAdsRev1000, long newAdsRev1000, long totalOldRev1000, long totalNewRev1000) => SkyMMPProviderFirebaseExt.LogNetRevChangedAds(this, oldAdsRev1000, newAdsRev1000, totalOldRev1000, totalNewRev1000);

        public void LogTutorialComplete(string tutorialId) => SkyMMPProviderFirebaseExt.LogTutorialComplete(this, tutorialId);

        public void LogTutorialCompleteStep(string tutorialId, int step, string stepName) => SkyMMPProviderFirebaseExt.LogTutorialCompleteStep(this, tutorialId, step, stepName);

        public void LogStoryStarted(string storyId) => SkyMMPProviderFirebaseExt.LogStoryStarted(this, storyId);

        public void LogStoryCompleted(string storyId) => SkyMMPProviderFirebaseExt.LogStoryCompleted(this, storyId);

        public void OnLogin(string id) => SkyMMPProviderFirebaseExt.OnLogin(this, id);
    }
}
