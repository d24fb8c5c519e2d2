/*
 * Static reports for house and yard progress. Each finds the live SkyAnalyticsSubManager's
 * providers by type and forwards its arguments unchanged. House completions and yard purchases
 * reach Adjust and GameAnalytics, while decor unlocks reach Adjust only. When no sub-manager is
 * registered, every call does nothing.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren
{
    /// <summary>
    /// The house and yard reports: a house request completed, a decor unlocked, a yard decor bought.
    /// </summary>
    public partial class SkyAnalyticsSubManager
    {
        /// <summary>
        /// Completion time, replay flag and running count go to both providers as given.
        /// </summary>
        public static void LogHouseCompleted(string houseTemplateId, double houseCompletionSec, bool isReplay, int housesAmountCompleted)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogHouseCompleted(houseTemplateId, houseCompletionSec, isReplay, housesAmountCompleted);
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogHouseCompleted(houseTemplateId, houseCompletionSec, isReplay, housesAmountCompleted);
            }
        }

        /// <summary>
        /// Only Adjust is told about decor unlocks.
        /// </summary>
        public static void LogHouseDecorUnlocked(string houseDecorTemplateId, SpecType costSpec, double dropCount)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogHouseDecorUnlocked(houseDecorTemplateId, costSpec, dropCount);
            }
        }

        /// <summary>
        /// The same report for a cost counted as an idle number (the shop's costs).
        /// </summary>
        public static void LogHouseDecorUnlocked(string houseDecorTemplateId, SpecType costSpec, IdleNum dropCount)
        {
            // The idle number is cast to double and sent through the overload above, so both forms
            // end in the same Adjust call.
            LogHouseDecorUnlocked(houseDecorTemplateId, costSpec, (double)dropCount);
        }

        /// <summary>
        /// Takes no arguments, so both providers get the bare event.
        /// </summary>
        public static void LogYardPurchasedDecor()
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.LogYardPurchasedDecor();
            }
            foreach (SkyGameAnalyticsMMPProvider mmp in GetProviders<SkyGameAnalyticsMMPProvider>())
            {
                mmp.LogYardPurchasedDecor();
            }
        }
    }
}
