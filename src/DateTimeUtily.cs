/*
 * Holds the seconds in one day: 24 × 60 × 60 = 86400.
 */
namespace Miraren
{
    public static class DateTimeUtily
    {
        public const long SECONDS_PER_DAY = 86400;
    }
}
