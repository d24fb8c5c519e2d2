using System;

namespace Miraren
{
    public static class TimeUtil
    {
        public static DateTimeOffset GetServerTimeNow()
        {
            return ServerTimeSubManager.serverTimeUtc;
        }
    }
}
