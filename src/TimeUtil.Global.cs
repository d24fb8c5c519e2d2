using System;
using System.Collections.Generic;

/// <summary>
/// Formats remaining times for timers and labels. Global-namespace twin of Miraren.TimeUtil, which derives
/// from it so both names reach the same formats (callers inside Miraren write TimeUtil, others global::TimeUtil).
/// </summary>
public class TimeUtil
{
    public enum TimeSpanFormat
    {
        // Units, the largest first: "1d 2h 3m 4s", cut to the count of units the format keeps.
        OptimalUnit,
        Short,
        DHM,
        DHMSense,
        DaysHour,
        DaysHoursMinutes,
        HM,
        Min,
        SECOND,
        MinimalUnitH,
        Max2Unit,
        TwoLayers,
        THREE_UNIT,
        Locale_d_hh_mm_ToMinute_Brief,
        PrettyTimeFull,
        // Clock forms: "h:mm:ss", "mm:ss", "d:hh:mm:ss".
        HHMMSS,
        HourMinSec,
        HoursMinutesSeconds,
        Hours_Minutes_Seconds,
        h_mm_ss,
        HMS_u,
        MMSS,
        Min_SecColon_min02,
        DDHHMMSS,
        Dd_HH_MmSs_24,
        d_h_mm_ss,
        TimerFormatDayHourMinSec,
        Con_Dots,
    }

    /// <summary>
    /// A negative span reads as zero. Unit forms skip leading zero units and keep at most the format's
    /// count of units: 90061 s is "1d 1h 1m" in DHM and "1d 1h" in Max2Unit.
    /// </summary>
    public static string GetTimeSpanString(TimeSpan span, TimeSpanFormat format = TimeSpanFormat.OptimalUnit)
    {
        if (span < TimeSpan.Zero)
            span = TimeSpan.Zero;
        int days = span.Days;
        int totalHours = (int)span.TotalHours;
        int totalMinutes = (int)span.TotalMinutes;
        switch (format)
        {
            case TimeSpanFormat.HHMMSS:
            case TimeSpanFormat.HourMinSec:
            case TimeSpanFormat.HoursMinutesSeconds:
            case TimeSpanFormat.Hours_Minutes_Seconds:
            case TimeSpanFormat.h_mm_ss:
            case TimeSpanFormat.HMS_u:
                return string.Format("{0:D2}:{1:D2}:{2:D2}", totalHours, span.Minutes, span.Seconds);
            case TimeSpanFormat.MMSS:
            case TimeSpanFormat.Min_SecColon_min02:
                return string.Format("{0:D2}:{1:D2}", totalMinutes, span.Seconds);
            case TimeSpanFormat.Con_Dots:
                return totalHours > 0
                    ? string.Format("{0}:{1:D2}:{2:D2}", totalHours, span.Minutes, span.Seconds)
                    : string.Format("{0}:{1:D2}", span.Minutes, span.Seconds);
            case TimeSpanFormat.DDHHMMSS:
            case TimeSpanFormat.Dd_HH_MmSs_24:
            case TimeSpanFormat.d_h_mm_ss:
            case TimeSpanFormat.TimerFormatDayHourMinSec:
                return days > 0
                    ? string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", days, span.Hours, span.Minutes, span.Seconds)
                    : string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
            case TimeSpanFormat.Min:
                return Math.Max(1, (int)Math.Ceiling(span.TotalMinutes)) + "m";
            case TimeSpanFormat.SECOND:
                return (int)Math.Ceiling(span.TotalSeconds) + "s";
            case TimeSpanFormat.HM:
                return Units(span, 2, false, true);
            case TimeSpanFormat.DaysHour:
                return Units(span, 2, true, false);
            case TimeSpanFormat.DHM:
            case TimeSpanFormat.DHMSense:
            case TimeSpanFormat.DaysHoursMinutes:
            case TimeSpanFormat.Locale_d_hh_mm_ToMinute_Brief:
                return Units(span, 3, true, false);
            case TimeSpanFormat.MinimalUnitH:
            case TimeSpanFormat.Short:
                return Units(span, 1, true, true);
            case TimeSpanFormat.Max2Unit:
            case TimeSpanFormat.TwoLayers:
            case TimeSpanFormat.OptimalUnit:
                return Units(span, 2, true, true);
            case TimeSpanFormat.THREE_UNIT:
                return Units(span, 3, true, true);
            default:
                return Units(span, 4, true, true);
        }
    }

    /// <summary>
    /// "1d 2h 3m 4s" from the largest non-zero unit, at most maxUnits of them; days fold into hours without
    /// withDays, seconds are left out without withSeconds. Zero reads "0s" (or "0m").
    /// </summary>
    static string Units(TimeSpan span, int maxUnits, bool withDays, bool withSeconds)
    {
        var values = new List<(int value, string unit)>();
        if (withDays)
            values.Add((span.Days, "d"));
        values.Add((withDays ? span.Hours : (int)span.TotalHours, "h"));
        values.Add((span.Minutes, "m"));
        if (withSeconds)
            values.Add((span.Seconds, "s"));

        var parts = new List<string>();
        foreach (var (value, unit) in values)
        {
            if (parts.Count == 0 && value == 0)
                continue;
            if (parts.Count >= maxUnits)
                break;
            parts.Add(value + unit);
        }
        if (parts.Count == 0)
            return "0" + values[values.Count - 1].unit;
        return string.Join(" ", parts);
    }
}
