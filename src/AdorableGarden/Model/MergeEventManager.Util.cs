using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    public partial class MergeEventManager
    {
        /// <summary>
        /// When (Unix seconds, server time) the next point of energy recharges.
        /// </summary>
        public long nextEnergyRechargeAt;

        /// <summary>
        /// The energy the event recharges up to; 0 when the event is unknown.
        /// </summary>
        public int GetMaxEnergy()
        {
            MergeEventDef def = MergeEventDef.GetById(eventId);
            return def != null ? def.maxEnergy : 0;
        }

        /// <summary>
        /// Seconds until energy reaches the max: the wait for the next point, then one full
        /// recharge for each point after it. Example: 3 of 5 with the next point due in 100 s and
        /// 600 s a point gives 700. 0 when energy is already at or above the max.
        /// </summary>
        public long GetSecTillMaxEnergy()
        {
            int missing = GetMaxEnergy() - energy;
            if (missing <= 0)
            {
                return 0;
            }
            MergeEventDef def = MergeEventDef.GetById(eventId);
            long secTillNext = System.Math.Max(nextEnergyRechargeAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds(), 0L);
            return secTillNext + (missing - 1) * def.secPerEnergy;
        }
    }
}
