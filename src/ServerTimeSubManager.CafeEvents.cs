using System;

namespace Miraren
{
    public partial class ServerTimeSubManager
    {
        /// <summary>
        /// The device's local time at the server time serverTime (the server offset taken off, then moved
        /// into the device's time zone), as local notifications are scheduled in it.
        /// </summary>
        public DateTimeOffset ServerToLocalTime(DateTimeOffset serverTime)
        {
            return (serverTime - serverOffset).ToLocalTime();
        }
    }
}
