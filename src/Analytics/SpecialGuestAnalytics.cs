/*
 * Holds string constants naming special-guest sources and outcomes. Log accepts a source and an
 * outcome but its body is empty, so calls have no effect.
 */
using Miraren.Analytics;

namespace Miraren.Analytics
{
    public static class SpecialGuestAnalytics
    {
        public const string SourceFestival = "festival";
        public const string SourcePet = "pet";
        public const string SourceInvestor = "investor";
        public const string SourceMvSpdBoost = "mvSpdBoost";
        public const string SourceHarvestSpdBoost = "harvestSpdBoost";

        public const string OutcomeMissed = "missed";
        public const string OutcomeSkipped = "skipped";
        public const string OutcomeAccepted = "accepted";

        public static void Log(string source, string outcome)
        {
        }
    }
}
