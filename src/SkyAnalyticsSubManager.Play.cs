/*
 * Static reports for garden quests and resource changes. They are forwarded by type to the
 * sub-manager's Adjust provider, and quests also go to GameAnalytics.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren
{
    public partial class SkyAnalyticsSubManager
    {
        /// <summary>
        /// Reports a completed garden quest to Adjust and GameAnalytics.
        /// </summary>
        public static void LogQuestCompleted(int mainChapter, int subChapter, int questIndex, double questSec)
        {
            // Chapter, sub-chapter, quest index and time are forwarded unchanged.
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogQuestCompleted(mainChapter, subChapter, questIndex, questSec);
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogQuestCompleted(mainChapter, subChapter, questIndex, questSec);
            }
        }

        /// <summary>
        /// Reports a resource change to Adjust; the context is "{source}_{secondaryContext}".
        /// </summary>
        public static void LogResourceChanged(SpecType specType, IdleNum oldValue, IdleNum newValue, AnalyticsSource src, string secondaryContext)
        {
            // Example: a source that prints as Shop with the secondary context gems gives
            // "Shop_gems"; a null or empty secondary context gives just "Shop". The string is
            // built once, before the loop.
            string context = string.IsNullOrEmpty(secondaryContext) ? src.ToString() : src + "_" + secondaryContext;
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogResourceChanged(specType, oldValue, newValue, context);
            }
        }
    }
}
