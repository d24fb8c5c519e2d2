/*
 * Turns analytics calls into GameAnalytics event strings and records them in memory. MMPInit
 * latches isInitialized from IsEnabled, and Send drops every event until then, so events logged
 * before MMPInit are lost rather than queued. The GA_ methods build the colon-joined strings
 * directly; the higher-level Log methods go through SkyGameAnalyticsMMPProviderExt.
 */
using System.Collections.Generic;

namespace Miraren.Analytics
{
    /// <summary>
    /// GameAnalytics, reached through this wrapper: it keeps each event it is sent, in GameAnalytics' own
    /// "Kind:part:part" form, in sentEvents; no network.
    /// </summary>
    public class SkyGameAnalyticsMMPProvider : SkyMMPProvider
    {
        public bool isInitialized;
        /// <summary>
        /// readonly fixes only the reference; the list keeps growing and nothing here clears it.
        /// </summary>
        public readonly List<string> sentEvents = new List<string>();

        public override void MMPInit()
        {
            // Re-evaluated on every call, so calling MMPInit again while disabled turns recording
            // off.
            isInitialized = IsEnabled();
        }

        public override void LogAdImpression(SkyAnalyticsAdImpression impression) => LogImpression(impression);

        void Send(string gaEvent)
        {
            // Silent drop with no buffering: a design event sent while isInitialized is false
            // never appears in sentEvents, even after a later MMPInit.
            if (isInitialized)
            {
                sentEvents.Add(gaEvent);
            }
        }

        /// <summary>
        /// Values are inserted raw, so a colon inside any of them adds extra parts; USD, 499,
        /// gems_1, t1 gives "Business:USD:499:gems_1:t1".
        /// </summary>
        public void GA_LogPurchaseGeneric(string currencyCode, int amountCents, string productId, string transactionId) => Send($"Business:{currencyCode}:{amountCents}:{productId}:{transactionId}");

        /// <summary>
        /// Android adds a platform part and then the receipt and signature after the generic
        /// fields; the iOS form below has no signature.
        /// </summary>
        public void GA_LogPurchaseAndroid(string currencyCode, int amountCents, string productId, string receipt, string signature) => Send($"Business:{currencyCode}:{amountCents}:{productId}:android:{receipt}:{signature}");

        public void GA_LogPurchaseIos(string currencyCode, int amountCents, string productId, string receipt) => Send($"Business:{currencyCode}:{amountCents}:{productId}:ios:{receipt}");

        /// <summary>
        /// string.Join puts a colon between parts, so World1 and Level3 give
        /// "Progression:Complete:World1:Level3"; with no arguments the event ends in a bare colon.
        /// </summary>
        public void GA_LogProgression(params string[] progression) => Send("Progression:Complete:" + string.Join(":", progression));

        public void GA_LogDesignEvent(string eventId) => Send("Design:" + eventId);

        public void GA_LogAdEvent(string adSdkName, string adNetwork, string adPlacement) => Send($"Ad:Show:{adSdkName}:{adNetwork}:{adPlacement}");

        public void GA_LogWatchAdFailed(string adSdkName, string adNetwork) => Send($"Ad:FailedShow:{adSdkName}:{adNetwork}");

        /// <summary>
        /// Takes a decimal localized price, while the GA_ purchase methods take an int amount.
        /// </summary>
        public void LogPurchase(string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload) => SkyGameAnalyticsMMPProviderExt.LogPurchase(this, currencyCode, localizedPrice, productId, transactionId, payload);

        public void LogFirstPurchase(string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload) => SkyGameAnalyticsMMPProviderExt.LogFirstPurchase(this, currencyCode, localizedPrice, productId, transactionId, payload);

        public void LogQuestCompleted(int mainChapter, int subChapter, int questIndex, double questSec) => SkyGameAnalyticsMMPProviderExt.LogQuestCompleted(this, mainChapter, subChapter, questIndex, questSec);

        public void LogHouseCompleted(string houseTemplateId, double sec, bool isReplay, int housesAmountCompleted) => SkyGameAnalyticsMMPProviderExt.LogHouseCompleted(this, houseTemplateId, sec, isReplay, housesAmountCompleted);

        public void LogGardenPrestige(int oldChapter, int oldSubChapter, int newChapter, int newSubChapter) => SkyGameAnalyticsMMPProviderExt.LogGardenPrestige(this, oldChapter, oldSubChapter, newChapter, newSubChapter);

        public void LogYardPurchasedDecor() => SkyGameAnalyticsMMPProviderExt.LogYardPurchasedDecor(this);

        public void LogImpression(SkyAnalyticsAdImpression impression) => SkyGameAnalyticsMMPProviderExt.LogImpression(this, impression);

        /// <summary>
        /// SkyAdsSubManager.Awake attaches this to ironSource show failures.
        /// </summary>
        public void LogAdShowFailed(SkyAnalyticsAdImpression impression) => SkyGameAnalyticsMMPProviderExt.LogAdShowFailed(this, impression);

        public void LogTutorialComplete(string tutorialId) => SkyGameAnalyticsMMPProviderExt.LogTutorialComplete(this, tutorialId);

        public void LogTutorialCompleteStep(string tutorialId, int step, string stepName) => SkyGameAnalyticsMMPProviderExt.LogTutorialCompleteStep(this, tutorialId, step, stepName);
    }
}
