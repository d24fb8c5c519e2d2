/*
 * Turns purchases and ad impressions into lifetime revenue player stats and passes events to each
 * MMP provider. LogPurchase and LogAdImpression return early unless the analytics and player data
 * sub-managers are initialised and player stats exist. They then call ModifyAnalyticsRev, which
 * adds the amount to one stat, and pass the before and after values to LogNetRevChanged.
 * Impressions also feed the player's ad stats, which can raise a one-time eCPM threshold event.
 * Frame updates and resume are forwarded to the providers.
 */
using System;
using Miraren;
using Miraren.Account;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.Analytics
{
    public static class SkyAnalyticsSubManagerExt
    {
        /// <summary>
        /// The REV_TYPE values select which stat ModifyAnalyticsRev changes. Purchase USD is
        /// multiplied by IAP_PLATFORM_FEES before it is recorded.
        /// </summary>
        private const float IAP_PLATFORM_FEES = 0.7f;
        private const int REV_TYPE_BANNER = 0;
        private const int REV_TYPE_RV = 1;
        private const int REV_TYPE_IAP = 2;
        /// <summary>
        /// With a count of 1, the threshold check can pass after the first ad.
        /// </summary>
        private const int AD_STAT_MAX_COUNT = 1;
        private const float AD_STAT_AVE_ECPM_THRESHOLD = 100;
        public const double FIRST_DAY_HOURS = 24;

        public static void OnApplicationPause(SkyAnalyticsSubManager subManager)
        {
            subManager.lastPauseAt = Time.realtimeSinceStartup;

            dbPlayer player = MetaManager.instance.GetSubManager<PlayerDataSubManager>()?.GetDbPlayer();
        }

        public static void OnApplicationResume(SkyAnalyticsSubManager subManager)
        {
            // Only enabled providers are told about the resume.
            foreach (SkyMMPProvider skyMMPProvider in subManager.mmps)
            {
                if (skyMMPProvider.IsEnabled())
                    skyMMPProvider.OnApplicationPause(false);
            }
        }

        public static void OnUpdate(SkyAnalyticsSubManager subManager, MetaManager metaManager, dbPlayer dbPlayer)
        {
            for (int index = 0; index < subManager.mmps.Count; ++index)
            {
                // Each provider is wrapped separately, so one that throws is logged and the rest
                // still update this frame.
                try
                {
                    subManager.mmps[index].OnUpdate();
                }
                catch (Exception e)
                {
                    SkyDebug.Log("[SkyAnalayticsSubManagerExt].OnUpdate Failed on " + subManager.mmps[index].GetType() + " with error: " + e.Message);
                }
            }
        }

        public static void LogPurchase(SkyAnalyticsSubManager instance, string productId, decimal price, string currencyCode, string transactionId, string receipt, double usdValue)
        {
            if (instance == null || !instance.IsInit())
                return;
            PlayerDataSubManager subManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            if (!subManager.IsInit())
                return;

            PlayerStatsManager playerStatsManager = subManager.GetDbPlayer()?.playerData?.metaSave?.playerStatsManager;

            if (playerStatsManager == null)
                return;

            // Non-positive amounts are ignored. Example: $4.99 is recorded as 4.99 × 0.7 = 3.493.
            if (usdValue <= 0.0)
                return;
            SkyAnalyticsRevChangedData revChanged = ModifyAnalyticsRev(playerStatsManager, REV_TYPE_IAP, usdValue * IAP_PLATFORM_FEES);
            SkyAnalyticsSubManager.LogNetRevChanged(revChanged);
        }

        public static void LogAdImpression(SkyAnalyticsSubManager instance, SkyAnalyticsAdImpression impression)
        {
            if (instance == null || !instance.IsInit()) return;

            foreach (SkyMMPProvider skyProvider in instance.mmps)
                skyProvider.LogAdImpression(impression);

            PlayerDataSubManager subManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            if (!subManager.IsInit()) return;
            PlayerStatsManager playerStatsManager = subManager.GetDbPlayer()?.playerData?.metaSave?.playerStatsManager;
            if (playerStatsManager == null)
                return;

            SkyAnalyticsRevChangedData revChanged = new SkyAnalyticsRevChangedData();
            // An adType containing "banner" in any case counts as banner. Every other type,
            // interstitials included, counts as RV revenue.
            if (!String.IsNullOrEmpty(impression.adType) && impression.adType.ToLower().Contains("banner"))
                revChanged = ModifyAnalyticsRev(playerStatsManager, REV_TYPE_BANNER, impression.revenue);
            else
                revChanged = ModifyAnalyticsRev(playerStatsManager, REV_TYPE_RV, impression.revenue);

            SkyAnalyticsSubManager.LogNetRevChanged(revChanged);

            //Update Ad Stats
            SkyAdsStats adStats = playerStatsManager.adStats;

            // eCPM is revenue × 1000, doubled when adType contains "INTER" (case-sensitive).
            // Example: revenue 0.02 gives 20, or 40 for an interstitial.
            float eCpm = (float)(impression.revenue * 1000f);
            if (impression.adType != null && impression.adType.Contains("INTER"))
            {
                eCpm *= 2f;
            }
            adStats.UpdateWithAd(AD_STAT_MAX_COUNT, eCpm);
            // isAnalyticsLogged stays set, so this event is sent once per player.
            if (adStats.adCount >= AD_STAT_MAX_COUNT && !adStats.isAnalyticsLogged && adStats.GetAveECPM() >= AD_STAT_AVE_ECPM_THRESHOLD)
            {
                adStats.isAnalyticsLogged = true;
                SkyAnalyticsSubManager.LogAdStatThresholdReached(adStats.adCount, adStats.GetAveECPM());
            }
        }

        /// <summary>
        /// Each of the three lifetime stats is read twice. The first copy keeps the value before
        /// the change, and the "Analytics" copy receives the delta. Only one stat is written per
        /// call: IAP, RV, or Combined for banners. RV revenue also adds to first-day revenue when
        /// account age is above 0 and at most 24 hours. Because an unknown age is -1, it never
        /// counts as first-day revenue.
        /// </summary>
        public static SkyAnalyticsRevChangedData ModifyAnalyticsRev(PlayerStatsManager playerStatsManager, int revType, double delta)
        {

            double lifetimeCombinedRev = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeCombinedRev);
            double lifetimeRVRev = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeRVRev);
            double lifetimeIAPRev = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeIAPRev);

            double lifetimeIAPRevAnalytics = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeIAPRev);
            double lifetimeRVRevAnalytics = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeRVRev);
            double lifetimeCombinedRevAnalytics = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeCombinedRev);

            double lifetimeFirstDayRev = playerStatsManager.GetPlayerStat<double>(PlayerStat.LifetimeFirstDayRev);

            if (revType == REV_TYPE_IAP)
            {
                lifetimeIAPRevAnalytics += delta;
                playerStatsManager.SetPlayerStat(PlayerStat.LifetimeIAPRev, lifetimeIAPRevAnalytics);
            }
            else if (revType == REV_TYPE_RV)
            {
                lifetimeRVRevAnalytics += delta;
                playerStatsManager.SetPlayerStat(PlayerStat.LifetimeRVRev, lifetimeRVRevAnalytics);
                double accountAgeHours = GetAccountAgeHours();
                if (0 < accountAgeHours && accountAgeHours <= FIRST_DAY_HOURS)
                {
                    lifetimeFirstDayRev += delta;
                    playerStatsManager.SetPlayerStat(PlayerStat.LifetimeFirstDayRev, lifetimeFirstDayRev);
                }
            }
            else // REV_TYPE_BANNER
            {
                lifetimeCombinedRevAnalytics += delta;
                playerStatsManager.SetPlayerStat(PlayerStat.LifetimeCombinedRev, lifetimeCombinedRevAnalytics);
            }

            return new SkyAnalyticsRevChangedData(lifetimeRVRev, lifetimeRVRevAnalytics, lifetimeFirstDayRev, lifetimeCombinedRev, lifetimeCombinedRevAnalytics, lifetimeIAPRev, lifetimeIAPRevAnalytics);
        }

        /// <summary>
        /// Returns the hours between dbPlayer.createdAt and the current server time. For example,
        /// an account created 90 minutes ago gives 1.5. It returns -1 for a missing manager, player
        /// or player data, a creation time at or before a fixed cutoff (treated as unset), or any
        /// exception.
        /// </summary>
        public static double GetAccountAgeHours()
        {
            try
            {
                if (MetaManager.instance == null)
                    return -1;

                PlayerDataSubManager playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
                if (playerDataSubManager == null)
                    return -1;

                dbPlayer dbPlayer = playerDataSubManager.GetDbPlayer();
                if (dbPlayer == null)
                    return -1;

                if (dbPlayer.playerData == null)
                    return -1;

                long createdAtTimeUtcSec = dbPlayer.createdAt.ToUnixTimeSeconds();
                if (createdAtTimeUtcSec <= new DateTimeOffset(2000, 1, 1, 1, 1, 1, TimeSpan.Zero).ToUnixTimeSeconds())
                    return -1;

                return (TimeUtil.GetServerTimeNow().ToUnixTimeSeconds() - createdAtTimeUtcSec) / 3600.0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }


}
