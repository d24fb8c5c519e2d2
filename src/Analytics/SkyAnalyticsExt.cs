/*
 * Keeps analytics timing and lifetime-revenue stats up to date for a SkyAnalytics instance that
 * callers pass in. A pause records a realtime timestamp. A resume brings the next session ping
 * forward and tells each enabled entry of mmps that the app is running again. OnSessionPingDone
 * pushes the next ping back to a random 10 to 20 seconds. The purchase and ad loggers share one
 * chain of guards: analytics initialized, player data initialized, stats manager present. Each
 * then adds its revenue to a lifetime stat in thousandths of a USD and reports the old and new
 * values together with combined totals.
 */
using System;
using System.Text.RegularExpressions;
using Miraren.Account;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using UnityEngine;

namespace Miraren.Analytics
{
    public static class SkyAnalyticsExt
    {
        /// <summary>
        /// Stores the time in lastPauseAt using Time.realtimeSinceStartup, which Time.timeScale
        /// does not affect; entries in mmps are only notified on resume.
        /// </summary>
        public static void OnApplicationPause(SkyAnalytics subManager)
        {
            subManager.lastPauseAt = Time.realtimeSinceStartup;

            var playerData = MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.GetDbPlayerData();
        }

        public static void OnApplicationResume(SkyAnalytics subManager)
        {
            var now = Time.realtimeSinceStartup;
            var lastPause = subManager.lastPauseAt;
            // Resets timeTillNextPing to 0.5, far below the 10 to 20 range that OnSessionPingDone
            // assigns after each ping.
            subManager.timeTillNextPing = 0.5f;

            foreach (var mmp in subManager.mmps)
            {
                // Disabled entries are skipped here, whereas OnUpdate forwards to every entry
                // without checking IsEnabled.
                if (mmp.IsEnabled())
                {
                    mmp.OnApplicationPause(false);
                }
            }
        }

        public static void OnUpdate(SkyAnalytics subManager, MetaManager metaManager, dbPlayerData playerData)
        {
            foreach (var mmp in subManager.mmps)
            {
                mmp.OnUpdate();
            }
        }

        /// <summary>
        /// The 16 GUID bytes encode to 24 Base64 characters ending in two '=' signs; removing '/',
        /// '+' and '=' leaves at most 22 letters and digits, fewer when the encoding held '/' or
        /// '+'.
        /// </summary>
        private static string GetGuid()
        {
            var bytes = Guid.NewGuid().ToByteArray();
            var str = Convert.ToBase64String(bytes);
            var seshUid = Regex.Replace(str, "[/+=]", "");
            return seshUid;
        }

        /// <summary>
        /// The err argument is never inspected, so failed and successful pings reschedule alike;
        /// nothing is rescheduled while MetaManager.isRestarting is set or when no SkyAnalytics
        /// submanager can be found.
        /// </summary>
        private static void OnSessionPingDone(string err)
        {
            if (MetaManager.isRestarting)
            {
                return;
            }

            var instance = MetaManager.instance?.GetSubManager<SkyAnalytics>();
            if (instance != null)
            {
                instance.timeTillNextPing = UnityEngine.Random.Range(10f, 20f);
            }
        }

        /// <summary>
        /// Every guard returns silently, so a purchase logged before analytics or player data is
        /// initialized is not counted later; a non-positive usdValue is also dropped.
        /// </summary>
        public static void LogPurchase(SkyAnalytics instance, string productId, decimal price, string currencyCode,
            string transactionId, string receipt, double usdValue)
        {
            if (instance == null || !instance.IsInit())
            {
                return;
            }

            var playerDataSm = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            if (!playerDataSm.IsInit())
            {
                return;
            }

            var playerStats = playerDataSm.GetDbPlayerData().playerDataManager?.playerStatsManager;
            if (playerStats == null)
            {
                return;
            }

            if (usdValue <= 0)
            {
                return;
            }

            // Stored as 70 percent of the USD value in thousandths, truncated toward zero: a 10.0
            // USD purchase adds 7000.
            var pullDelta = (long)(usdValue * 0.7 * 1000);
            // The old value is read before ModifyStats and the new one after, so the event carries
            // both; the ad stat is unchanged here and is added to each side to form the totals.
            var ltvPull = playerStats.GetStats(PlayStats.LTV_PULL_USD);
            playerStats.ModifyStats(PlayStats.LTV_PULL_USD, pullDelta);
            var newLtvPull = playerStats.GetStats(PlayStats.LTV_PULL_USD);
            var ltvAd = playerStats.GetStats(PlayStats.LTV_AD_USD);
            SkyAnalytics.LogNetRevChangedIAP(ltvPull, newLtvPull, ltvPull + ltvAd, newLtvPull + ltvAd);
        }

        public static void LogAdImpression(SkyAnalytics instance, SkyAnalyticsAdImpression impression)
        {
            if (instance == null || !instance.IsInit())
            {
                return;
            }

            var playerDataSm = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            if (!playerDataSm.IsInit())
            {
                return;
            }

            var playerStats = playerDataSm.GetDbPlayerData().playerDataManager?.playerStatsManager;
            if (playerStats == null)
            {
                return;
            }

            // Revenue is scaled by 1000 and truncated, so 0.0125 becomes 12; unlike purchases
            // there is no positivity check, so a zero revenue still logs an event whose old and
            // new values match.
            var pullDelta = (long)(impression.revenue * 1000);
            var ltvAd = playerStats.GetStats(PlayStats.LTV_AD_USD);
            playerStats.ModifyStats(PlayStats.LTV_AD_USD, pullDelta);
            var newLtvAd = playerStats.GetStats(PlayStats.LTV_AD_USD);
            var ltvPull = playerStats.GetStats(PlayStats.LTV_PULL_USD);
            SkyAnalytics.LogNetRevChangedAds(ltvAd, newLtvAd, ltvAd + ltvPull, newLtvAd + ltvPull);
        }
    }
}
