/*
 * Coordinates the cafe's attribution and analytics providers. It waits until the player data
 * sub-manager is initialized, then calls MMPInit on each provider in list order. Per-frame work,
 * pause and resume go to SkyAnalyticsExt. Static revenue logs find the live instance through
 * MetaManager and reach only Singular and Firebase. Purchases and ad impressions go to the
 * providers first and then to SkyAnalyticsExt, and that hand-off runs even before init.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.Account;
using Miraren.Analytics;

namespace Miraren
{
    /// <summary>
    /// The cafe's analytics: once the player's data is loaded it starts its providers (Singular, Tenjin,
    /// Firebase, Tapjoy), then passes them each frame, pause and resume, and keeps the player's LTV stats.
    /// </summary>
    public partial class SkyAnalytics : MetaSubManager
    {
        /// <summary>
        /// List order is the order of init. Providers are picked by type, so a subclass also
        /// matches.
        /// </summary>
        public List<SkyMMPProvider> mmps = new List<SkyMMPProvider> { new SkyMMPProviderSingular(), new SkyMMPProviderTenjin(), new SkyMMPProviderFirebase(), new SkyMMPProviderTapjoy() };
        public float lastPauseAt;
        public float timeTillNextPing;

        static IEnumerable<T> GetProviders<T>() where T : SkyMMPProvider
        {
            // With no MetaManager or no SkyAnalytics registered, this gives an empty sequence, so
            // the static log methods then do nothing.
            SkyAnalytics instance = MetaManager.instance?.GetSubManager<SkyAnalytics>();
            return instance == null ? Enumerable.Empty<T>() : instance.mmps.OfType<T>();
        }

        /// <summary>
        /// Only Singular and Firebase receive net revenue changes, and the four values pass through
        /// unchanged.
        /// </summary>
        public static void LogNetRevChangedIAP(long oldIAPRev1000, long newIAPRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            foreach (SkyMMPProviderSingular mmp in GetProviders<SkyMMPProviderSingular>())
            {
                mmp.LogNetRevChangedIAP(oldIAPRev1000, newIAPRev1000, totalOldRev1000, totalNewRev1000);
            }
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogNetRevChangedIAP(oldIAPRev1000, newIAPRev1000, totalOldRev1000, totalNewRev1000);
            }
        }

        public static void LogNetRevChangedAds(long oldAdsRev1000, long newAdsRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            foreach (SkyMMPProviderSingular mmp in GetProviders<SkyMMPProviderSingular>())
            {
                mmp.LogNetRevChangedAds(oldAdsRev1000, newAdsRev1000, totalOldRev1000, totalNewRev1000);
            }
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogNetRevChangedAds(oldAdsRev1000, newAdsRev1000, totalOldRev1000, totalNewRev1000);
            }
        }

        protected override bool IsReadyToInit()
        {
            // Comparing with true turns a missing sub-manager, which gives null, into not ready.
            return MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.IsInit() == true;
        }

        protected override void OnInit()
        {
            foreach (SkyMMPProvider mmp in mmps)
            {
                mmp.MMPInit();
            }
        }

        /// <summary>
        /// Fetches the player data sub-manager again each frame and passes its player data to
        /// SkyAnalyticsExt.
        /// </summary>
        protected override void OnUpdate() => SkyAnalyticsExt.OnUpdate(this, MetaManager.instance, MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayerData());

        /// <summary>
        /// Unity sends this on pause and on resume, and each goes to its own SkyAnalyticsExt
        /// handler.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                SkyAnalyticsExt.OnApplicationPause(this);
            }
            else
            {
                SkyAnalyticsExt.OnApplicationResume(this);
            }
        }

        /// <summary>
        /// Singular, Tenjin, Firebase and Tapjoy get the purchase (and, while the player has no IAP LTV yet, the first
        /// purchase), then the player's IAP LTV grows.
        /// </summary>
        public void LogPurchase(string productId, decimal price, string currencyCode, string transactionId, string receipt, double usdValue)
        {
            if (IsInit())
            {
                // Read before SkyAnalyticsExt.LogPurchase at the end, so a player whose IAP LTV is
                // still 0 or less counts as a first-time buyer for this purchase.
                bool isFirstPurchase = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayerData().playerDataManager.playerStatsManager.GetStats(TravellersCafe.Model.PlayStats.LTV_PULL_USD) <= 0;
                // Each provider hears of the first purchase before the purchase itself.
                foreach (SkyMMPProviderSingular mmp in mmps.OfType<SkyMMPProviderSingular>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase();
                    }
                    mmp.LogPurchase(productId, price, currencyCode, transactionId, receipt);
                }
                foreach (SkyMMPProviderTenjin mmp in mmps.OfType<SkyMMPProviderTenjin>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase();
                    }
                    mmp.LogPurchase(productId, price, currencyCode, transactionId, receipt);
                }
                foreach (SkyMMPProviderFirebase mmp in mmps.OfType<SkyMMPProviderFirebase>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase();
                    }
                    mmp.LogPurchase(productId, price, currencyCode, transactionId, receipt);
                }
                foreach (SkyMMPProviderTapjoy mmp in mmps.OfType<SkyMMPProviderTapjoy>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase();
                    }
                    // Tapjoy takes the price as a double and gets no transaction id or receipt.
                    mmp.LogPurchase(productId, currencyCode, (double)price);
                }
            }
            // Called whether or not the providers were told.
            SkyAnalyticsExt.LogPurchase(this, productId, price, currencyCode, transactionId, receipt, usdValue);
        }

        /// <summary>
        /// Every provider gets the impression, then the player's ad LTV grows by its revenue.
        /// </summary>
        public void LogAdImpression(SkyAnalyticsAdImpression impression)
        {
            // Providers hear of impressions only after init; Tapjoy's provider only writes it to
            // the log.
            if (IsInit())
            {
                foreach (SkyMMPProvider mmp in mmps)
                {
                    mmp.LogAdImpression(impression);
                }
            }
            // As in LogPurchase, this hand-off also happens before init.
            SkyAnalyticsExt.LogAdImpression(this, impression);
        }
    }
}
