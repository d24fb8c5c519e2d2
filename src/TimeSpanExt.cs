using System;

namespace Miraren
{
    /// <summary>
    /// A remaining time as the timers show it, written on the span itself.
    /// </summary>
    public static class TimeSpanExt
    {
        public static string GetTimeSpanString(this TimeSpan span, global::TimeUtil.TimeSpanFormat format = global::TimeUtil.TimeSpanFormat.OptimalUnit)
        {
            return global::TimeUtil.GetTimeSpanString(span, format);
        }
    }
}
