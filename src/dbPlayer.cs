using System;

namespace Miraren
{
    /// <summary>
    /// The garden's account record: ids, creation time and the saved player data.
    /// </summary>
    public partial class dbPlayer
    {
        public string pid;
        public uint hash;
        public DateTimeOffset createdAt;
        public PlayerData playerData;
    }

    /// <summary>
    /// The garden's saved player data.
    /// </summary>
    public partial class PlayerData
    {
        public DateTimeOffset? tosAcceptAt;
        public MetaSaveGame metaSave = new MetaSaveGame();
    }

    /// <summary>
    /// The meta (out-of-garden) part of the save: stats, ads counters and settings.
    /// </summary>
    public partial class MetaSaveGame
    {
        public PlayerStatsManager playerStatsManager = new PlayerStatsManager();
        public AdsManager adsManager = new AdsManager();
        public SettingsManager settingsManager = new SettingsManager();
    }

    /// <summary>
    /// The player's cross-promo counters: views today (reset daily), ads since the last cross-promo, and
    /// when each promoted app was last clicked (Unix seconds).
    /// </summary>
    public class AdsManager
    {
        public long crossPromoResetAt;
        public int crossPromoTimes;
        public int countSinceLastCrossPromo;
        public System.Collections.Generic.Dictionary<string, long> crossPromoAppClickedAt = new System.Collections.Generic.Dictionary<string, long>();
    }

    public partial class SettingsManager
    {
        public bool isCCPAOptOut;
    }

    /// <summary>
    /// The yard's saved state, read when the yard model is set up.
    /// </summary>
    public class YardSaveGame
    {
    }
}
