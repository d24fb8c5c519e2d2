/*
 * Describes one A/B test window as inclusive start and end bounds in Unix seconds, plus the modes
 * whose players are split within that window.
 */
using System;

namespace Miraren.Util.Config
{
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
        /// <summary>
        /// Converts both offsets to whole Unix seconds, so any part of a second is dropped.
        /// </summary>
        public ABSettings(DateTimeOffset startAt, DateTimeOffset endAt, params ConfigUtilExt.ABModes[] modes)
        {
            this.startAt = startAt.ToUnixTimeSeconds();
            this.endAt = endAt.ToUnixTimeSeconds();
            this.modes = modes;
        }
        /// <summary>
        /// Both bounds count as inside the window.
        /// </summary>
        public bool IsActive(long unixAtNow)
        {
            return startAt <= unixAtNow && unixAtNow <= endAt;
        }
    }
}
