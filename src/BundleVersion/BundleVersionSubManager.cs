namespace Miraren.BundleVersion
{
    /// <summary>
    /// The server's answer to the app's version check.
    /// </summary>
    public class BundleVersionCheckResult
    {
        public enum State
        {
            UpToDate,
            NeedForceUpdate
        }

        public State state;
    }

    public static class BundleVersionSubManager
    {
        /// <summary>
        /// The answer of the last version check; null until one has been answered.
        /// </summary>
        public static BundleVersionCheckResult lastCheckResult;

        public static BundleVersionCheckResult.State? GetBundleVersionCheckState()
        {
            return lastCheckResult?.state;
        }
    }
}
