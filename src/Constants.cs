namespace Miraren
{
    /// <summary>
    /// Fixed unix-time spans, in seconds.
    /// </summary>
    public static partial class Constants
    {
        public const long UNIX_TIME_SECOND_IN_DAY = 24 * 60 * 60;
    }
}
