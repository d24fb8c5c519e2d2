using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// One run of a live event: its id, kind and when it runs (unix seconds). The calendar repeats yearly from
    /// 2024 to 2035, one event at a time.
    /// </summary>
    public class LiveEventDefData
    {
        public string id;
        public LiveEventType eventType;
        public long startAt;
        public long endAt;

        static List<LiveEventDefData> defs = CreateCalendar();

        /// <summary>
        /// Each year's events: kind, start month and day, and length in days.
        /// </summary>
        static List<LiveEventDefData> CreateCalendar()
        {
            var yearly = new (LiveEventType type, int month, int day, int days)[]
            {
                (LiveEventType.GachaLantern, 1, 15, 21),
                (LiveEventType.Valentine, 2, 7, 21),
                (LiveEventType.Easter, 3, 15, 21),
                (LiveEventType.EARTH, 4, 15, 21),
                (LiveEventType.Pride, 6, 1, 21),
                (LiveEventType.Summer, 7, 1, 21),
                (LiveEventType.LIVE_EVENT_GACHA_PLANES, 8, 1, 21),
                (LiveEventType.Harvest, 9, 10, 21),
                (LiveEventType.Spooky, 10, 10, 21),
                (LiveEventType.Decoy, 12, 1, 21),
            };
            var list = new List<LiveEventDefData>();
            for (int year = 2024; year < 2036; year++)
            {
                foreach (var e in yearly)
                {
                    var start = new DateTimeOffset(year, e.month, e.day, 0, 0, 0, TimeSpan.Zero);
                    list.Add(new LiveEventDefData
                    {
                        id = e.type + "_" + year,
                        eventType = e.type,
                        startAt = start.ToUnixTimeSeconds(),
                        endAt = start.AddDays(e.days).ToUnixTimeSeconds(),
                    });
                }
            }
            return list;
        }

        public static LiveEventDefData GetById(string id)
        {
            return id == null ? null : defs.Find(def => def.id == id);
        }

        /// <summary>
        /// The event running now, or null.
        /// </summary>
        public static LiveEventDefData GetActive()
        {
            return defs.Find(def => def.IsActive());
        }

        public bool IsActive()
        {
            long nowUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return startAt <= nowUnix && nowUnix < endAt;
        }
    }
}
