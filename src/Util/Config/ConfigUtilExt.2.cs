/*
 * Chooses the current player's A/B test mode and turns it into ad monetization flags.
 * GetCurABTestMode uses a positive override from client config if one is set. Otherwise it takes
 * the player's creation time, or the terms acceptance time when the creation time looks unset. It
 * then finds the first active ABSettings window and picks a mode by uid modulo that window's mode
 * count. GetAdMon1Values maps the mode to one bit, and the three GetAdMon1_Is helpers test those
 * bits.
 */
using System;
using Miraren.Account;
using Miraren.TravellersCafe.Model;

namespace Miraren.Util.Config
{
    public static class ConfigUtilExt
    {

        /// <summary>
        /// Windows are checked in array order and the first active one wins, so a later overlapping
        /// entry is never reached. Each entry needs at least one mode, because its mode count is
        /// used as a divisor.
        /// </summary>
        public static ABSettings[] abSettings = new ABSettings[]
        {
            new ABSettings(new DateTimeOffset(2024,6,24,12,00,0,TimeSpan.Zero),
                                      new DateTimeOffset(3025,3,9,0,0,0,TimeSpan.Zero),
                                      ABModes.AdMon1_RVOnly , ABModes.AdMon1_Mixed, ABModes.AdMon1_ECPMx2)
        };

        public enum ABModes
        {
            /// <summary>
            /// Returned when no player data is loaded or no window covers the player's time.
            /// </summary>
            None = 0,

            AdMon1_RVOnly = 1,
            AdMon1_Mixed = 2,
            AdMon1_ECPMx2 = 3,
        }

        public const double HIGH_VALUE_ECPM = 100;


        public static string GetCurABTestModeString()
        {
            return GetCurABTestMode().ToString();
        }

        /// <summary>
        /// Scans the declared values, so an override that matches no member throws a UnityException
        /// instead of becoming an undefined ABModes value.
        /// </summary>
        static ABModes ManualParseMode(int enumValue)
        {
            Array enums = Enum.GetValues(typeof(ABModes));
            foreach (var v in enums)
            {
                int refEnumValue = (int)v;
                if (enumValue == refEnumValue)
                {
                    return (ABModes)v;
                }
            }
            throw new UnityEngine.UnityException("[ConfigUtilExt].ManualParseMode Failed: " + enumValue);
        }

        public static ABModes GetCurABTestMode()
        {
            // Any positive override skips all player checks. For example, an override of 2 yields
            // AdMon1_Mixed.
            if (ClientConfig.config.abTestOverride > 0)
            {
                return ManualParseMode(ClientConfig.config.abTestOverride);
            }

            var user = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            if (user == null || user.GetDbPlayerData() == null || user.GetDbPlayerData().playerDataManager == null)
            {
                return ABModes.None;
            }
            dbPlayerData dbPlayerData = user.GetDbPlayerData();

            // Despite its name, this holds the account creation time, so the window is chosen by
            // when the account was created and not by the current clock.
            long unixAtNow = dbPlayerData.createdAt.ToUnixTimeSeconds();
            if (unixAtNow <= new DateTimeOffset(2000, 1, 1, 1, 1, 1, TimeSpan.Zero).ToUnixTimeSeconds())
            { // sanity check, if createdAt if less then 2000/1/1 , then we are offline, use tos accept date instead
                PlayerDataManager playerDataManagerRef = dbPlayerData.playerDataManager;
                long? tosAcceptAt_UnixTime = playerDataManagerRef?.tosAcceptAt?.ToUnixTimeSeconds();
                // If there is no acceptance time either, the pre-2000 time is kept; it falls
                // before the configured window start, so the result is None.
                if (tosAcceptAt_UnixTime != null)
                {
                    unixAtNow = tosAcceptAt_UnixTime.Value;
                }
            }

            uint uid = dbPlayerData.uid;

            int abSettingsCurIndex = -1;
            for (int i = 0; i < abSettings.Length; i++)
            {
                if (abSettings[i].IsActive(unixAtNow))
                {
                    abSettingsCurIndex = i;
                    break;
                }
            }
            if (abSettingsCurIndex < 0)
            {
                return ABModes.None;
            }
            // Example: with three modes, uid 10 gives 10 % 3 = 1, which selects AdMon1_Mixed. The
            // unsigned uid keeps the index non-negative.
            int index = (int)(uid % abSettings[abSettingsCurIndex].modes.Length);
            return abSettings[abSettingsCurIndex].modes[index];
        }

        // Ad ab test , AdMon1

        public static AdsMode GetAdsMode()
        {
            return AdsMode.Pollfish_AdMon;
        }

        public static int GetAdMon1Values()
        {
            ABModes curABTestMode = GetCurABTestMode();
            switch (curABTestMode)
            {
                case ABModes.AdMon1_RVOnly:
                    return 1 << 0;
                case ABModes.AdMon1_Mixed:
                    return 1 << 1;
                case ABModes.AdMon1_ECPMx2:
                    return 1 << 2;
            }
            // None and any other unmatched mode fall back to bit 0, the same bit as RVOnly.
            return 1 << 0;
        }

        public static bool GetAdMon1_IsRVOnly()
        {
            // Because of that fallback, a player outside the test also reports RVOnly as true.
            return (GetAdMon1Values() & (1 << 0)) > 0;
        }

        public static bool GetAdMon1_IsMixed()
        {
            return (GetAdMon1Values() & (1 << 1)) > 0;
        }

        public static bool GetAdMon1_IsECPMx2()
        {
            return (GetAdMon1Values() & (1 << 2)) > 0;
        }



    }

}
