/*
 * Coordinates the garden's analytics providers, Adjust and GameAnalytics, in the same way as
 * SkyAnalytics. It waits for the player data sub-manager, initializes the providers in list order,
 * and hands per-frame, pause and resume work to SkyAnalyticsSubManagerExt. Static log methods find
 * the live instance through MetaManager and forward their arguments to providers of the right
 * type, doing nothing when none is registered. Purchases reach both providers before the stats
 * hand-off, but ad impressions skip the providers.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.Account;
using Miraren.Analytics;

namespace Miraren
{
    /// <summary>
    /// The garden's analytics: once the player's data is loaded it starts its providers (Adjust,
    /// GameAnalytics), then passes them each frame, pause and resume, and keeps the player's revenue stats.
    /// </summary>
    public partial class SkyAnalyticsSubManager : MetaSubManager
    {
        /// <summary>
        /// List order sets the order of init, and the static helpers filter this list by type.
        /// </summary>
        public List<SkyMMPProvider> mmps = new List<SkyMMPProvider> { new SkyAdjustMMPProvider(), new SkyGameAnalyticsMMPProvider() };
        public float lastPauseAt;

        static IEnumerable<T> GetProviders<T>() where T : SkyMMPProvider
        {
            // Null when MetaManager or this sub-manager is missing, which gives an empty sequence.
            SkyAnalyticsSubManager instance = MetaManager.instance?.GetSubManager<SkyAnalyticsSubManager>();
            return instance == null ? Enumerable.Empty<T>() : instance.mmps.OfType<T>();
        }

        /// <summary>
        /// Net revenue changes and ad thresholds go to Adjust only.
        /// </summary>
        public static void LogNetRevChanged(SkyAnalyticsRevChangedData revChangedData)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogNetRevChanged(revChangedData);
            }
        }

        public static void LogAdStatThresholdReached(int adCount, float aveECPM)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogAdStatThresholdReached(adCount, aveECPM);
            }
        }

        /// <summary>
        /// customParams is passed on as given; a call with no extra arguments gives an empty array,
        /// not null.
        /// </summary>
        public static void LogCustomEvent(string customEventName, params KeyValuePair<string, object>[] customParams)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogCustomEvent(customEventName, customParams);
            }
        }

        /// <summary>
        /// Reports a garden prestige (renovate or move) to Adjust and GameAnalytics.
        /// </summary>
        public static void LogGardenPrestige(int oldChapter, int oldSubChapter, int newChapter, int newSubChapter)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogGardenPrestige(oldChapter, oldSubChapter, newChapter, newSubChapter);
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogGardenPrestige(oldChapter, oldSubChapter, newChapter, newSubChapter);
            }
        }

        /// <summary>
        /// Reports a finished tutorial (guide) to Adjust and GameAnalytics.
        /// </summary>
        public static void LogTutorialCompleted(string tutorialId)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogTutorialComplete(tutorialId);
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogTutorialComplete(tutorialId);
            }
        }

        /// <summary>
        /// The step number and name are forwarded unchanged to both providers.
        /// </summary>
        public static void LogTutorialStep(string tutorialId, int step, string stepName)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogTutorialCompleteStep(tutorialId, step, stepName);
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogTutorialCompleteStep(tutorialId, step, stepName);
            }
        }

        protected override bool IsReadyToInit()
        {
            // A missing sub-manager gives null, which is not equal to true, so init waits.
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
        /// Unlike SkyAnalytics, this passes GetDbPlayer, fetched again each frame.
        /// </summary>
        protected override void OnUpdate() => SkyAnalyticsSubManagerExt.OnUpdate(this, MetaManager.instance, MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer());

        /// <summary>
        /// Unity sends this on pause and on resume, and each goes to its own handler.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                SkyAnalyticsSubManagerExt.OnApplicationPause(this);
            }
            else
            {
                SkyAnalyticsSubManagerExt.OnApplicationResume(this);
            }
        }

        /// <summary>
        /// Adjust and GameAnalytics get the purchase (and, while the player has no IAP revenue yet, the first
        /// purchase), then the player's IAP revenue grows.
        /// </summary>
        public void LogPurchase(string productId, decimal price, string currencyCode, string transactionId, string receipt, double usdValue)
        {
            if (IsInit())
            {
                // Checked before SkyAnalyticsSubManagerExt.LogPurchase runs, so lifetime IAP
                // revenue of 0 or less still marks this purchase as the first.
                bool isFirstPurchase = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeIAPRev) <= 0;
                // Adjust gets the raw receipt, and only its regular purchase event also gets the
                // USD value.
                foreach (SkyAdjustMMPProvider mmp in mmps.OfType<SkyAdjustMMPProvider>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase(currencyCode, price, productId, transactionId, receipt);
                    }
                    mmp.LogPurchase(currencyCode, price, productId, transactionId, receipt, usdValue);
                }
                // GameAnalytics is given the store's own payload inside the receipt (none without a receipt).
                string payload = string.IsNullOrEmpty(receipt) ? null : (MiniJSON.Json.Deserialize(receipt) as Dictionary<string, object>)["Payload"] as string;
                foreach (SkyGameAnalyticsMMPProvider mmp in mmps.OfType<SkyGameAnalyticsMMPProvider>())
                {
                    if (isFirstPurchase)
                    {
                        mmp.LogFirstPurchase(currencyCode, price, productId, transactionId, payload);
                    }
                    // GameAnalytics gets the payload where Adjust gets the receipt.
                    mmp.LogPurchase(currencyCode, price, productId, transactionId, payload);
                }
            }
            // Reached whether or not the providers were told.
            SkyAnalyticsSubManagerExt.LogPurchase(this, productId, price, currencyCode, transactionId, receipt, usdValue);
        }

        /// <summary>
        /// Impressions go straight to SkyAnalyticsSubManagerExt, so no provider in mmps receives
        /// them.
        /// </summary>
        public void LogAdImpression(SkyAnalyticsAdImpression impression) => SkyAnalyticsSubManagerExt.LogAdImpression(this, impression);
    }
}
