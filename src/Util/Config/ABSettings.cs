// For ABtesting

using I2.Loc;
using UnityEngine;
using Sky.I2Loc;
using Miraren.Util.Config;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;


namespace Miraren.Util.Config
{
    /// <summary>
    /// Holds a time window as Unix seconds, together with the modes passed in for that window.
    /// </summary>
    public class ABSettings
    {
        public long startAt;
        public long endAt;
        public ConfigUtilExt.ABModes[] modes;
        public ABSettings(long startAt, long endAt, params ConfigUtilExt.ABModes[] modes)
        {
            this.startAt = startAt;
            this.endAt = endAt;
            this.modes = modes;
        }

        /// <param name="startAt">In UTC</param>
        /// <param name="endAt">In UTC</param>
        public ABSettings(System.DateTimeOffset startAt, System.DateTimeOffset endAt, params ConfigUtilExt.ABModes[] modes)
        {
            // Both constructors store whole Unix seconds, so any sub-second part of the offsets is
            // dropped here.
            this.startAt = startAt.ToUnixTimeSeconds();
            this.endAt = endAt.ToUnixTimeSeconds();
            this.modes = modes;
        }

        public bool IsActive(long unixAtNow)
        {
            // Both bounds are inclusive. With startAt 100 and endAt 200, times 100 and 200 are
            // active but 99 and 201 are not. If startAt is after endAt, no time is active.
            if (startAt > unixAtNow || unixAtNow > endAt)
            {
                return false;
            }
            return true;
        }
    }
}
