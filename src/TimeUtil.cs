/*
 * Returns the server UTC time held in ServerTimeSubManager.serverTimeUtc instead of reading the
 * device clock.
 */
using System;

namespace Miraren
{
    public partial class TimeUtil
    {
        public static DateTimeOffset GetServerTimeNow()
        {
            return ServerTimeSubManager.serverTimeUtc;
        }
    }
}
