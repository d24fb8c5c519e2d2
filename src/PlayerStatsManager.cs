using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Model;

namespace Miraren
{
    /// <summary>
    /// The player's stats: typed values by PlayerStat (garden) and whole-number counters by PlayStats (cafe);
    /// a stat never set reads as the given default.
    /// </summary>
    public partial class PlayerStatsManager
    {
        readonly Dictionary<PlayerStat, object> stats = new Dictionary<PlayerStat, object>();
        readonly Dictionary<PlayStats, long> playStats = new Dictionary<PlayStats, long>();
        public SkyAdsStats adStats = new SkyAdsStats();

        public T GetPlayerStat<T>(PlayerStat stat, T defaultValue = default)
        {
            return stats.TryGetValue(stat, out object value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        public void SetPlayerStat<T>(PlayerStat stat, T value)
        {
            stats[stat] = value;
        }

        public long GetStats(PlayStats stat)
        {
            return playStats.TryGetValue(stat, out long value) ? value : 0;
        }

        public void ModifyStats(PlayStats stat, long delta)
        {
            playStats[stat] = GetStats(stat) + delta;
        }
    }

    /// <summary>
    /// The average eCPM of the player's first ads, up to the count the caller gives.
    /// </summary>
    public class SkyAdsStats
    {
        public int adCount;
        public double totalECPM;
        public bool isAnalyticsLogged;

        public void UpdateWithAd(int maxCount, float eCPM)
        {
            if (adCount >= maxCount)
            {
                return;
            }
            adCount++;
            totalECPM += eCPM;
        }

        public float GetAveECPM()
        {
            return adCount > 0 ? (float)(totalECPM / adCount) : 0f;
        }
    }
}
