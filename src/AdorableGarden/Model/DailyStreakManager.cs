using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    public enum DailyStreakDayMark
    {
        Untouched,
        Mark,
        Missed,
        Repaired,
        Stamped,
        Backfilled,
    }

    /// <summary>
    /// The mark one day (its start, Unix seconds) got in the week's streak history.
    /// </summary>
    public struct DailyStreakHistoryEntry
    {
        public long dayStart;
        public DailyStreakDayMark mark;

        public DailyStreakHistoryEntry(long dayStart, DailyStreakDayMark mark)
        {
            this.dayStart = dayStart;
            this.mark = mark;
        }
    }

    /// <summary>
    /// The saved daily streak: its day, the last day the game was opened, the run without a break,
    /// the repair charges held and this week's day marks.
    /// </summary>
    public partial class DailyStreakManager
    {
        public int curStreakDay;
        public long lastOpenDayStart;
        public int daysWithoutBreak;
        public int repairCharges;
        public List<DailyStreakHistoryEntry> markHistory = new List<DailyStreakHistoryEntry>();
    }
}
