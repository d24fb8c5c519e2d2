namespace Miraren
{
    /// <summary>
    /// Time spans in seconds the store's popup offers wait between showings.
    /// </summary>
    public static class Utility
    {
        public const long SECS_PER_HALF_DAY = 12 * 60 * 60;
    }
}
