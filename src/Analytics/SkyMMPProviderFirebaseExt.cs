/*
 * Sends game events to Firebase Analytics through the Firebase analytics sub-manager fetched from
 * MetaManager on each call. Star milestones, ad impressions, tutorial steps, story progress, first
 * purchase and login become named events with string or double parameters. Some methods return
 * early when the provider is disabled; the star, impression, tutorial-complete and login methods
 * do not check IsEnabled. Init, purchase and overall net-revenue handlers have empty bodies, so
 * the two revenue methods only gate on IsEnabled.
 */
using UnityEngine;
using Miraren.Analytics;
using Miraren.Account;
using Miraren.Ads;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.TravellersCafe.Template;

namespace Miraren.Analytics
{
    public static class SkyMMPProviderFirebaseExt
    {
        public static void MMPInit(SkyMMPProviderFirebase mmp)
        {

        }

        /// <summary>
        /// The dirty flag is cleared each update and nothing else is done with it here.
        /// </summary>
        public static void OnUpdate(SkyMMPProviderFirebase mmp)
        {
            if (mmp.isDirty) {
                mmp.isDirty = false;
            }
        }

        /// <summary>
        /// Failures while fetching the sub-manager or logging are caught and written to the error
        /// log, so a first-purchase event can never throw into the purchase flow.
        /// </summary>
        public static void LogFirstPurchase(SkyMMPProviderFirebase mmp)
        {
            if (!mmp.IsEnabled()) { return; }

            try {
                SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
                subManager.SkyLogFirebaseEvent("IAPFirstPurchase");
            } catch (System.Exception e) {
                CommonUtil.TraceLogError("[SkyMMPProviderFirebaseExt].LogFirstPurchase", e);
                Debug.LogError("[SkyMMPProviderFirebaseExt].LogFirstPurchase Encountered an error");
            }
        }

        public static void LogPurchase(SkyMMPProviderFirebase mmp, string productId, decimal price, string currencyCode, string transactionId, string receipt)
        {
        }

        /// <summary>
        /// Each milestone is logged only when this change crosses it. Example: 28 to 41 logs
        /// Stars_30 once, and Stars_60 stays unlogged.
        /// </summary>
        public static void LogStars(SkyMMPProviderFirebase mmp, long oldStarLvl, long newStarLvl)
        {
            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            if (oldStarLvl < 30 && newStarLvl>= 30)
            {
                subManager.SkyLogFirebaseEvent("Stars_30");
            }
            if (oldStarLvl < 60 && newStarLvl >= 60)
            {
                subManager.SkyLogFirebaseEvent("Stars_60");
            }

            {
                // Integer division counts completed blocks of five stars, and every block crossed
                // gets its own unlock_achievement event. Example: 28 to 41 gives blocks 5 and 8,
                // so levels STARS_30, STARS_35 and STARS_40 are sent.
                long oldThreshold = oldStarLvl / 5;
                long newThreshold = newStarLvl / 5;
                for (long iThreshold = oldThreshold + 1; iThreshold <= newThreshold; ++iThreshold)
                {
                    SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                        new SkyFirebaseParamString("level", string.Format("STARS_{0}", iThreshold * 5)),
                    };
                    subManager.SkyLogFirebaseEvent("unlock_achievement", parameters);
                }
            }
        }

        public static void LogAdImpression(SkyMMPProviderFirebase mmp, SkyAnalyticsAdImpression impression)
        {
            // The currency parameter is always the fixed "USD", and revenue is passed as a double.
            SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                new SkyFirebaseParamString("ad_platform", impression.platform),
                new SkyFirebaseParamString("ad_source", impression.network),
                new SkyFirebaseParamString("ad_unit_name", impression.adunit),
                new SkyFirebaseParamString("ad_format", impression.placement),
                new SkyFirebaseParamDouble("value", impression.revenue),
                new SkyFirebaseParamString("currency", "USD")
            };
            SkyDebug.Log("[SkyMMPProviderFirebase].LogAdImpression Logging: "+impression.platform);

            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager.SkyLogFirebaseEvent("ad_impression", parameters);
            // A second event with no parameters follows every impression event.
            subManager.SkyLogFirebaseEvent("skyfirebase-rv-no-rev");
        }

        /// <summary>
        /// The IAP-specific values are not used; only the overall totals are forwarded.
        /// </summary>
        public static void LogNetRevChangedIAP(SkyMMPProviderFirebase mmp, long oldIAPRev1000, long newIAPRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            if (!mmp.IsEnabled()) { return; }

            LogNetRevChangedOverall(mmp, totalOldRev1000, totalNewRev1000);
        }

        public static void LogNetRevChangedAds(SkyMMPProviderFirebase mmp, long oldAdsRev1000, long newAdsRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            if (!mmp.IsEnabled()) { return; }

            LogNetRevChangedOverall(mmp, totalOldRev1000, totalNewRev1000);
        }

        static void LogNetRevChangedOverall(SkyMMPProviderFirebase mmp, long totalOldRev1000, long totalNewRev1000)
        {
        }

        public static void LogTutorialComplete(SkyMMPProviderFirebase mmp, string tutorialId)
        {
            // Only completion of the tutorial configured as the last basic tutorial counts; any
            // other id is ignored.
            if (CoreGameSettings.GetSettings().lastBasicTutorialId != tutorialId) { return; }

            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager.SkyLogFirebaseEvent("tutorial_complete");
        }

        public static void LogTutorialCompleteStep(SkyMMPProviderFirebase mmp, string tutorialId, int step, string stepName)
        {
            if (!mmp.IsEnabled()) { return; }
            // Ids containing "Soft" are skipped. A null id makes the conditional result null,
            // which is not equal to true, so it goes through and is logged.
            if (tutorialId?.Contains("Soft") == true) { return; }

            try {
            
                SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                    new SkyFirebaseParamString("tutorial_name", tutorialId),
                    new SkyFirebaseParamString("step", step.ToString()),
                    new SkyFirebaseParamString("step_name", stepName)
                };

                SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
                subManager.SkyLogFirebaseEvent("TutorialStep", parameters);
            } catch (System.Exception e) {
                // The error text names LogTutorialComplete although it is written from the step
                // method.
                SkyDebug.LogError("[SkyMMPProviderFirebase].LogTutorialComplete Error: " + e);
            }
        }

        public static void LogStoryStarted(SkyMMPProviderFirebase mmp, string storyId)
        {
            if (!mmp.IsEnabled()) { return; }

            SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                new SkyFirebaseParamString("storyId", storyId)
            };
            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager.SkyLogFirebaseEvent("StoryStart", parameters);
        }

        public static void LogStoryCompleted(SkyMMPProviderFirebase mmp, string storyId)
        {
            if (!mmp.IsEnabled()) { return; }

            SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                new SkyFirebaseParamString("storyId", storyId)
            };
            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager.SkyLogFirebaseEvent("StoryCompleted", parameters);
        }

        /// <summary>
        /// The id argument is not sent; the login method parameter is always "DEFAULT".
        /// </summary>
        public static void OnLogin(SkyMMPProviderFirebase mmp, string id)
        {
            SkyFirebaseParam[] parameters = new SkyFirebaseParam[]{
                new SkyFirebaseParamString("method", "DEFAULT")
            };
            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager.SkyLogFirebaseEvent("login", parameters);
        }
    }
}
