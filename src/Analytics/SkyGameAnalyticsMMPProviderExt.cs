/*
 * Sends game events to GameAnalytics through the provider's GA_ calls. Most methods return early
 * when the provider is disabled. Events are built as colon-separated design event strings.
 * Purchases send the price after the platform fee share, in cents, and pick the call by payload
 * and platform.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.Analytics
{
    public static class SkyGameAnalyticsMMPProviderExt
    {
        private const double IAP_PLATFORM_FEES = 0.7;


        public static void LogPurchase(SkyGameAnalyticsMMPProvider mmp, string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload)
        {
            // Example: 4.99 × 0.7 × 100 = 349.3, cast down to 349.
            int microPriceCents = (int)((double)localizedPrice * IAP_PLATFORM_FEES * 100);
            if (localizedPrice <= 0 || string.IsNullOrEmpty(currencyCode) || string.IsNullOrEmpty(productId))
                return;

            // An empty payload uses the generic call. On Android the payload is parsed as JSON and
            // its "json" and "signature" entries are passed on. Other platforms receive the raw
            // payload.
            if (string.IsNullOrEmpty(payload))
            {
                mmp.GA_LogPurchaseGeneric(currencyCode, microPriceCents, productId, transactionId);
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    Dictionary<string, object> receiptData = Json.Deserialize(payload) as Dictionary<string, object>;
                    mmp.GA_LogPurchaseAndroid(currencyCode, microPriceCents, productId, receiptData["json"] as string, receiptData["signature"] as string);
                }
                else
                {
                    mmp.GA_LogPurchaseIos(currencyCode, microPriceCents, productId, payload);
                }
            }
        }

        public static void LogFirstPurchase(SkyGameAnalyticsMMPProvider mmp, string currencyCode, decimal localizedPrice, string productId, string transactionId, string payload)
        {
            if (!mmp.IsEnabled())
                return;

            mmp.GA_LogProgression("FirstPurchase");
        }

        public static void LogQuestCompleted(SkyGameAnalyticsMMPProvider mmp, int mainChapter, int subChapter, int questIndex, double questSec)
        {
            if (!mmp.IsEnabled())
                return;

            // Example event: "QuestCompleted:2:1:3".
            mmp.GA_LogDesignEvent($"QuestCompleted:{mainChapter}:{subChapter}:{questIndex}");
        }

        public static void LogHouseCompleted(SkyGameAnalyticsMMPProvider mmp, string houseTemplateId, double sec, bool isReplay, int housesAmountCompleted)
        {
            if (!mmp.IsEnabled())
                return;

            mmp.GA_LogDesignEvent("HouseCompleted:" + houseTemplateId);
        }

        public static void LogGardenPrestige(SkyGameAnalyticsMMPProvider mmp, int oldChapter, int oldSubChapter, int newChapter, int newSubChapter)
        {
            if (!mmp.IsEnabled())
                return;

            mmp.GA_LogDesignEvent($"Prestige:{newChapter}:{newSubChapter}");
        }

        public static void LogYardPurchasedDecor(SkyGameAnalyticsMMPProvider mmp)
        {
            mmp.GA_LogDesignEvent("YardPurchasedDecor");
        }
        public static void LogImpression(SkyGameAnalyticsMMPProvider mmp, SkyAnalyticsAdImpression impression)
        {
            // Sends both an ad event and a design event keyed by view context, whatever the
            // impression's revenue.
            mmp.GA_LogAdEvent(impression.platform.ToLower(), impression.network, impression.adViewContext);
            mmp.GA_LogDesignEvent($"AdViewNoRev:{impression.adViewContext}");
        }

        public static void LogAdShowFailed(SkyGameAnalyticsMMPProvider mmp, SkyAnalyticsAdImpression impression)
        {
            mmp.GA_LogWatchAdFailed(impression.platform.ToLower(), impression.network);
        }

        public static void LogTutorialComplete(SkyGameAnalyticsMMPProvider mmp, string tutorialId)
        {
            if (!mmp.IsEnabled())
                return;

            mmp.GA_LogProgression("TutorialCompletion", tutorialId);
        }

        public static void LogTutorialCompleteStep(SkyGameAnalyticsMMPProvider mmp, string tutorialId, int step, string stepName)
        {
            if (!mmp.IsEnabled())
                return;

            // Tutorial ids containing "Soft" are not logged. A null id passes this check, because
            // null is not equal to true.
            if (tutorialId?.Contains("Soft") == true)
            {
                return;
            }

            // A failure while logging a step is written to the error log and not thrown to the
            // caller.
            try
            {
                mmp.GA_LogProgression("TutorialStep", tutorialId, stepName);
            }
            catch (Exception e)
            {
                SkyDebug.LogError("[SkyGameAnalyticsMMPProvider].LogTutorialComplete Error: " + e);
            }
        }
    }
}
