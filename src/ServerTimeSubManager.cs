using System;

namespace Miraren
{
    /// <summary>
    /// The server's clock. With no server to ask, it is the device's UTC clock moved by serverOffset
    /// (what a server answer would correct).
    /// </summary>
    public partial class ServerTimeSubManager : MetaSubManager
    {
        public const long MS_IN_A_DAY = 24L * 60 * 60 * 1000;

        protected override void OnInit()
        {
            SkyDebug.Log("[ServerTimeSubManager].OnInit");
        }

        static readonly TimeZoneInfo laTimeZone = TimeZoneInfo.FindSystemTimeZoneById("America/Los_Angeles");

        public static TimeSpan serverOffset;

        public static DateTimeOffset serverTimeUtc
        {
            get { return DateTimeOffset.UtcNow + serverOffset; }
        }

        /// <summary>
        /// Midnight of the current day in Los Angeles.
        /// </summary>
        public static DateTimeOffset startOfDayInLA
        {
            get
            {
                DateTimeOffset la = TimeZoneInfo.ConvertTime(serverTimeUtc, laTimeZone);
                return new DateTimeOffset(la.Date, laTimeZone.GetUtcOffset(la.Date));
            }
        }

        public static DateTimeOffset serverTimeNow
        {
            get { return serverTimeUtc; }
        }
    }
}
