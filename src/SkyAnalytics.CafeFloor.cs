using Miraren.Analytics;

namespace Miraren
{
    /// <summary>
    /// The cafe's story analytics: a story told and finished, logged by the providers that log stories.
    /// </summary>
    public partial class SkyAnalytics
    {
        public static void LogStoryStarted(string storyId)
        {
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogStoryStarted(storyId);
            }
        }

        public static void LogStoryCompleted(string storyId)
        {
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogStoryCompleted(storyId);
            }
        }
    }
}
