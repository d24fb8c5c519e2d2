using System;

namespace Miraren
{
    /// <summary>
    /// The cafe's account record: ids, creation time and the player data manager.
    /// </summary>
    public class dbPlayerData
    {
        public uint uid;
        public string pid;
        public DateTimeOffset createdAt;
        public PlayerDataManager playerDataManager;
    }

    public class PlayerDataManager
    {
        public DateTimeOffset? tosAcceptAt;
        public PlayerStatsManager playerStatsManager;
        public SettingsManager settingsManager;
        public bool isBasicTutorialDone;

        public bool IsBasicTutorialDone()
        {
            return isBasicTutorialDone;
        }
    }
}
