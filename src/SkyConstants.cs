/*
 * Holds the seconds per day, computed as 24 × 60 × 60.
 */
namespace Miraren
{
    public static class SkyConstants
    {
        public const long SEC_PER_DAY = 24 * 60 * 60;
    }
}
