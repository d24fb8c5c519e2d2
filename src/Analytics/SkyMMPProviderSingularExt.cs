/*
 * Sends game, revenue and ad events to the Singular SDK, gated by the provider's enable flag and
 * its per-category logging flags. MMPInit creates the SDK object when none exists, applies the
 * CCPA opt-out and user properties, and then initializes once per process through a shared static
 * flag. Star and net-revenue changes are turned into threshold events by counting how many fixed
 * steps the change crosses. Ad impressions are reported as ad revenue plus a context event, and
 * back-to-back duplicates are dropped by GUID.
 */
using UnityEngine;
using Miraren.Util.Config;
using Miraren.TravellersCafe.Template;
using Miraren.Account;
using Miraren.Ads;

namespace Miraren.Analytics
{
    public static class SkyMMPProviderSingularExt
    {
        /// <summary>
        /// Static, so the duplicate check is shared by every provider instance and compares only
        /// against the most recent impression.
        /// </summary>
        static string lastKnownAdGuid = null;

        public static void MMPInit(SkyMMPProviderSingular mmp)
        {
            if (!mmp.IsEnabled()) { return; }

            // The static flag makes repeated calls no-ops, including calls from a new provider
            // instance.
            if (SkyMMPProviderSingular.isInitialized) { return; }

            if (SingularSDK.Instance == null)
            {
                SkyDebug.Log("[SkySingularMMPProviderExt].MMPInit Creating Instance");
                SingularSDK instance = new GameObject("SingularSDKObject").AddComponent<SingularSDK>();
                instance.SingularAPIKey = "YOUR_SINGULAR_API_KEY";
                instance.SingularAPISecret = "YOUR_SINGULAR_API_SECRET";
                // Automatic initialization is turned off so that the opt-out and user properties
                // below are set before InitializeSingularSDK runs.
                instance.InitializeOnAwake = false;
                instance.enableLogging = mmp.IsVerbose();
                instance.logLevel = 3;
                instance.autoIAPComplete = false;
                instance.facebookAppId = "YOUR_FACEBOOK_APP_ID";
                instance.SKANEnabled = true;
                instance.manualSKANConversionManagement = false;
                instance.waitForTrackingAuthorizationWithTimeoutInterval = 0;
            }

            PlayerDataSubManager playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            bool isCCPAOptOut = false;
            // Any missing link in the player-data chain leaves the opt-out at false.
            if (playerDataSubManager != null && playerDataSubManager.GetDbPlayerData() != null && playerDataSubManager.GetDbPlayerData().playerDataManager != null && playerDataSubManager.GetDbPlayerData().playerDataManager.settingsManager != null) {
                isCCPAOptOut = playerDataSubManager.GetDbPlayerData().playerDataManager.settingsManager.isCCPAOptOut;
            }
            mmp.OnCCPAOptOutChanged(isCCPAOptOut);
            string abTestMode = ConfigUtilExt.GetCurABTestModeString();
            SingularSDK.SetGlobalProperty("ABTestMode", abTestMode, true);
            // Null-conditional access means a missing pid still yields an id of "_" plus the test
            // mode, with the A/B mode appended either way.
            SingularSDK.SetCustomUserId(playerDataSubManager?.GetDbPlayerData()?.pid + "_" + abTestMode);
            SingularSDK.InitializeSingularSDK();
            SingularSDK.Event("OnLoaded");
            SkyDebug.Log("[SkySingularMMPProviderExt].MMPInit Initialized");
            SkyMMPProviderSingular.isInitialized = true;
        }

        public static void LogStars(SkyMMPProviderSingular mmp, long oldStarLvl, long newStarLvl)
        {
            SkyDebug.Log("[SkyMMPProviderSingularExt].LogStars Start");
            if (!mmp.IsEnabled() || !mmp.IsLogEvent()) { 
                SkyDebug.Log("[SkyMMPProviderSingularExt].LogStars End Disabled");
                return; 
            }

            // Each block of five stars crossed sends a stars event with numStars; eventName is
            // only used in the log line. Example: 48 to 52 gives blocks 9 and 10, so numStars 50
            // is sent, and 50 is also newly reached in both level lists below.
            long oldThreshold = oldStarLvl / 5;
            long newThreshold = newStarLvl / 5;

            int[] starLevelsToLog = new int[]{
                10,25,50,75,100,150,200
            };

            int[] sngLevelsToLog = new int[] {
                10,50,200
            };

            try {
                for (long iThreshold = oldThreshold + 1; iThreshold <= newThreshold; ++iThreshold) {
                    string eventName = string.Format("{0}_stars", iThreshold * 5);
                    SingularSDK.Event("stars", new object[] {
                        "numStars", iThreshold * 5
                    });
                    SkyDebug.Log("[SkyMMPProviderSingularExt].LogStars: "+eventName);
                }

                foreach (int starLevel in starLevelsToLog) {
                    // Here the lower bound is exclusive: a level is logged only when it is
                    // newly reached.
                    if (oldStarLvl < starLevel && newStarLvl >= starLevel) {
                        SingularSDK.Event("sng_level_achieved", new object[] {
                            "sng_attr_level", starLevel.ToString()
                        });
                        SkyDebug.Log("[SkyMMPProviderSingularExt].LogStars Level: "+starLevel);
                    }
                }

                // Unlike the loop above, the level goes into the event name, producing names such
                // as STAR_LEVEL_50.
                foreach (int starLevel in sngLevelsToLog) {

                    if (oldStarLvl < starLevel && newStarLvl >= starLevel) {
                        SingularSDK.Event(string.Format("STAR_LEVEL_{0}", starLevel), new object[] {
                            "sng_attr_level", starLevel.ToString()
                        });
                        SkyDebug.Log("[SkyMMPProviderSingularExt].LogStars STAR_LEVEL_: "+starLevel);
                    }
                }

            } catch (System.Exception e) {
                SkyDebug.LogError("[SkyMMPProviderSingularExt].LogStars Error: "+e);
            }
        }

        public static void LogTutorialComplete(SkyMMPProviderSingular mmp, string tutorialId)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogEvent()) { return; }

            if (tutorialId != CoreGameSettings.GetSettings().lastBasicTutorialId) { return; }

            SingularSDK.Event("sng_tutorial_complete");
        }

        public static void LogFirstPurchase(SkyMMPProviderSingular mmp)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogPurchase()) { return; }

            SingularSDK.Event("FirstPurchase");
        }

        public static void LogAdImpression(SkyMMPProviderSingular mmp, SkyAnalyticsAdImpression impression)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogAdView()) { return; }

            // Only an impression identical to the immediately previous GUID is skipped; an older
            // one that recurs after another impression is logged again.
            if (impression.guid == lastKnownAdGuid) {
                SkyDebug.LogWarning("[SkySingularMMPProviderExt].LogImpresion Skipping because this is a duplicate: "+impression.guid);
                return;
            }

            lastKnownAdGuid = impression.guid;

            SingularAdData adData = new SingularAdData("AppLovin", "USD", impression.revenue);
            adData.WithNetworkName(impression.network).WithAdPlacmentName(impression.placement).WithAdType(impression.adType);
            SingularSDK.AdRevenue(adData);

            string adViewContext = "";
            string optContext = "";
            // Only the first two '_'-separated parts are used. Example: "Shop_Daily_x" gives
            // context "Shop" and option "Daily", and "x" is dropped.
            if (impression.adViewContext != null) {
                string[] parts = impression.adViewContext.Split('_');
                if (parts.Length >= 1) { adViewContext = parts[0]; }
                if (parts.Length >= 2) { optContext = parts[1]; }
            }

            SingularSDK.Event("AdView_All", new object[] {
                "AdViewContext", adViewContext,
                "SDK_Revenue", impression.revenue,
                "AdType",  impression.adType,
                "OptContext", optContext
            });
        }

        public static bool IsLogAndVerifyPurchaseWithSingular(SkyMMPProviderSingular mmp)
        {
            return false;
        }

        public static void LogNetRevChangedIAP(SkyMMPProviderSingular mmp, long oldIAPRev1000, long newIAPRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogEvent()) { return; }
            LogNetRevChangedOverall(mmp, totalOldRev1000, totalNewRev1000);
        }

        public static void LogNetRevChangedAds(SkyMMPProviderSingular mmp, long oldAdsRev1000, long newAdsRev1000, long totalOldRev1000, long totalNewRev1000)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogEvent()) { return; }
            LogNetRevChangedOverall(mmp, totalOldRev1000, totalNewRev1000);
        }

        /// <summary>
        /// Every 250-unit step of the overall total crossed sends one event, up to step 120.
        /// Example: 480 to 1010 gives steps 1 to 4, so 500, 750 and 1000 are sent.
        /// </summary>
        static void LogNetRevChangedOverall(SkyMMPProviderSingular mmp, long totalOldRev1000, long totalNewRev1000)
        {
            long oldThreshold = totalOldRev1000 / 250;
            long newThreshold = totalNewRev1000 / 250;
            for (long iThreshold = oldThreshold + 1; iThreshold <= newThreshold; ++iThreshold)
            {
                // The break stops at step 120, so no event above 30000 is ever sent, however large
                // the jump.
                if (iThreshold > 120) { break; }
                
                SingularSDK.Event("TotalNetRevThreshold", new object[] {
                "sng_attr_level", (iThreshold * 250).ToString()
                });

                SkyDebug.Log("[SkyMMPProviderSingularExt].LogTotalNetRevenueChanged Level: "+(iThreshold*250));
            }
        }

        public static void LogPurchase(SkyMMPProviderSingular mmp, string productId, decimal price, string currencyCode, string transactionId, string receipt)
        {
            if (!mmp.IsEnabled() || !mmp.IsLogPurchase()) { return; }

            // Revenue is 70 percent of price. Example: a price of 4.99 gives about 3.49; the full
            // price is passed as the final argument.
            double revenue = (double)((double)price * 0.7);
            SingularSDK.CustomRevenue("net_rev_purchase", currencyCode, revenue, productId, "N/A", "N/A", 1, (double)price);
            SingularSDK.Event("sdk_purchase_no_rev");
            mmp.DebugLog("[SkyMMPProviderSingularExt].LogPurchase");
        }
    }
}
