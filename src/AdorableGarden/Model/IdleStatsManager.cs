using System.Collections.Generic;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The game's idle stats (income, speeds, caps) by IdleStatsType.
    /// </summary>
    public class IdleStatsManager
    {
        public Dictionary<IdleStatsType, IdleStat> stats = new Dictionary<IdleStatsType, IdleStat>();

        public IdleStat GetOrAdd(IdleStatsType type)
        {
            IdleStat stat;
            if (!stats.TryGetValue(type, out stat))
            {
                // A stat nothing has set yet multiplies by 1 (harvest speed, tip size, coin value...).
                stat = new IdleStat { baseValue = IdleNum.one };
                stats.Add(type, stat);
            }
            return stat;
        }

        public void Init() => IdleStatsManagerExt.Init(this);

        public void Multiply(IdleStatsType type, IdleNum mul)
        {
            GetOrAdd(type).mul *= mul;
        }
    }
}
