namespace Miraren
{
    /// <summary>
    /// Time spans the server's messages and daily allowances are counted in.
    /// </summary>
    public static class AdminMessagingHelper
    {
        public const long DaySeconds = 24 * 60 * 60;
    }
}
