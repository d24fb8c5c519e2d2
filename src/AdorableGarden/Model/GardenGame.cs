using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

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

        public IdleNum GetHeartLvlPerkValue(SpecType specType) => GetHeartLvlPerkValue(playerStatsManager, specType);

        /// <summary>
        /// The value of the newest heart-level perk of specType at or below the heart level (each
        /// perk's values grow with its drops); 1, a multiplier that changes nothing, when none is
        /// unlocked.
        /// </summary>
        public static IdleNum GetHeartLvlPerkValue(PlayerStatsManager playerStatsManager, SpecType specType)
        {
            HeartLvlTemplate template = HeartLvlTemplate.GetHeartLvlTemplate();
            for (int heartLvl = playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0); heartLvl > 0; heartLvl--)
            {
                LootChest perk = template.GetPerkAtLvl(heartLvl);
                if (perk.specType == specType)
                {
                    return perk.dropCount;
                }
            }
            return IdleNum.one;
        }
        public Action<ModelEventDailyStreakChangedData> ModelEventDailyStreakChanged;
    }
}
