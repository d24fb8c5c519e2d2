using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's counters and values, by PlayerStat.
    /// </summary>
    public class PlayerStatsManager
    {
        public Dictionary<PlayerStat, object> stats = new Dictionary<PlayerStat, object>();

        public T GetPlayerStat<T>(PlayerStat stat, T defaultValue = default(T))
        {
            object value;
            if (!stats.TryGetValue(stat, out value))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetPlayerStat<T>(PlayerStat stat, T value)
        {
            stats[stat] = value;
        }
    }
}
