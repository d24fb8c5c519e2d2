/*
 * Connects the game's analytics events to Adjust. Every override and Log method forwards to
 * SkyAdjustMMPProviderExt with this instance, and ad impressions reach LogImpression by way of
 * LogAdImpression. The static isInitialized is shared by all instances for the life of the
 * process. ApplyLogLevel is the only logic kept in the class itself.
 */
using System.Collections.Generic;
using AdjustSdk;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.Analytics
{
    /// <summary>
    /// Adjust attribution: the SDK is started once per process (isInitialized).
    /// </summary>
    public class SkyAdjustMMPProvider : SkyMMPProvider
    {
        /// <summary>
        /// Static, so it outlives any single provider instance; nothing here resets it.
        /// </summary>
        public static bool isInitialized;

        public SkyAdjustMMPProvider()
        {
            appId = "<ADJUST_APP_TOKEN>";
        }

        /// <summary>
        /// Verbose logs when asked for, otherwise info in tests and suppressed logs in production.
        /// </summary>
        public static void ApplyLogLevel(AdjustConfig config, bool isVerbose, bool isTest)
        {
            // Verbose wins over test: isVerbose true gives Verbose even when isTest is also true;
            // false and true gives Info; false and false gives Suppress.
            config.LogLevel = isVerbose ? AdjustLogLevel.Verbose : isTest ? AdjustLogLevel.Info : AdjustLogLevel.Suppress;
        }

        public override void MMPInit() => SkyAdjustMMPProviderExt.MMPInit(this);

        /// <summary>
        /// The base-class hook is routed through LogImpression so both entry points share one path.
        /// </summary>
        public override void LogAdImpression(SkyAnalyticsAdImpression impression) => LogImpression(impression);

        public void OnCCPAOptOutChanged(bool isOptOut) => SkyAdjustMMPProviderExt.OnCCPAOptOutChanged(this, isOptOut);

        public void OnDeepLink(string url) => SkyAdjustMMPProviderExt.OnDeepLink(this, url);

        public void LogImpression(SkyAnalyticsAdImpression impression) => SkyAdjustMMPProviderExt.LogImpression(this, impression);

        public void LogNetRevChanged(SkyAnalyticsRevChangedData revChangedData) => SkyAdjustMMPProviderExt.LogNetRevChanged(this, revChangedData);

        public void LogAdStatThresholdReached(int adCount, float aveECPM) => SkyAdjustMMPProviderExt.LogAdStatThresholdReached(this, adCount, aveECPM);

        public void LogTutorialComplete(string tutorialId) => SkyAdjustMMPProviderExt.LogTutorialComplete(this, tutorialId);

        public void LogTutorialCompleteStep(string tutorialId, int step, string stepName) => SkyAdjustMMPProviderExt.LogTutorialCompleteStep(this, tutorialId, step, stepName);

        public void LogQuestCompleted(int mainChapter, int subChapter, int questIndex, double questSec) => SkyAdjustMMPProviderExt.LogQuestCompleted(this, mainChapter, subChapter, questIndex, questSec);

        public void LogHouseCompleted(string houseTemplateId, double houseCompletionSec, bool isReplay, int housesAmountCompleted) => SkyAdjustMMPProviderExt.LogHouseCompleted(this, houseTemplateId, houseCompletionSec, isReplay, housesAmountCompleted);

        public void LogHouseDecorUnlocked(string houseDecorTemplateId, SpecType costSpec, double dropCount) => SkyAdjustMMPProviderExt.LogHouseDecorUnlocked(this, houseDecorTemplateId, costSpec, dropCount);

        public void LogResourceChanged(SpecType specType, IdleNum oldValue, IdleNum newValue, string context) => SkyAdjustMMPProviderExt.LogResourceChanged(this, specType, oldValue, newValue, context);

        /// <summary>
        /// Both positions are sent, for example chapter 2 sub-chapter 3 before and chapter 3
        /// sub-chapter 1 after.
        /// </summary>
        public void LogGardenPrestige(int oldChapter, int oldSubChapter, int newChapter, int newSubChapter) => SkyAdjustMMPProviderExt.LogGardenPrestige(this, oldChapter, oldSubChapter, newChapter, newSubChapter);

        public void LogYardPurchasedDecor() => SkyAdjustMMPProviderExt.LogYardPurchasedDecor(this);

        /// <summary>
        /// Carries usdValue on top of the localized price, while LogFirstPurchase takes the same
        /// fields without it.
        /// </summary>
        public void LogPurchase(string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload, double usdValue) => SkyAdjustMMPProviderExt.LogPurchase(this, currencyCode, localizedPrice, productId, transactionId, payload, usdValue);

        public void LogFirstPurchase(string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload) => SkyAdjustMMPProviderExt.LogFirstPurchase(this, currencyCode, localizedPrice, productId, transactionId, payload);

        /// <summary>
        /// Because of params, callers pass zero or more pairs; with none, customParams is an empty
        /// array, not null.
        /// </summary>
        public void LogCustomEvent(string customEventName, params KeyValuePair<string, object>[] customParams) => SkyAdjustMMPProviderExt.LogCustomEvent(this, customEventName, customParams);
    }
}
