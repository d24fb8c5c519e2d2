/*
 * Formats a harvest duration as localized seconds text.
 */
using System;
using I2.Loc;

namespace Miraren.AdorableGarden.View
{
    public static class ViewTimeUtil
    {
        public static string GetHarvestTimeString(TimeSpan timeSpan)
        {
            var msec = timeSpan.Milliseconds;
            var timeString = string.Empty;
            // With a zero millisecond part, the seconds are shown as a whole number, so 3 s gives
            // 3. Otherwise one decimal is used, so 2.5 s gives 2.5.
            if (msec == 0) {
                timeString = new StringParamLoc(ScriptLocalization.Time.TimeSpan1, (long)timeSpan.TotalSeconds, ScriptLocalization.Time.TimeSpanSeconds);
            } else {
                timeString = new StringParamLoc(ScriptLocalization.Time.TimeSpan1, string.Format("{0:0.0}", timeSpan.TotalSeconds), ScriptLocalization.Time.TimeSpanSeconds);
            }

            return timeString;
        }
    }
}
