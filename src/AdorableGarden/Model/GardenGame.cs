using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden's model: its floors, crops, units and economy.
    /// </summary>
    public class GardenGame : CoreGame
    {
        public void SetHeartLvl(int heartLvl)
        {
            playerStatsManager.SetPlayerStat(PlayerStat.HeartLvl, heartLvl);
        }
        public Action<ModelEventDailyStreakChangedData> ModelEventDailyStreakChanged;
    }
}
