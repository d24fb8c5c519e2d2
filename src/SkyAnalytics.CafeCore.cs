using Miraren.Analytics;

namespace Miraren
{
    public partial class SkyAnalytics
    {
        /// <summary>
        /// A cafe story started or was completed, handed to the providers that log stories.
        /// </summary>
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
