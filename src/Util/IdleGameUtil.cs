namespace Miraren.Util
{
    /// <summary>
    /// Time constants of the idle economy.
    /// </summary>
    public static class IdleGameUtil
    {
        public const long SECONDS_PER_DAY = 24 * 60 * 60;
    }
}
