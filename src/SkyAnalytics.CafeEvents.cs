using Miraren.Analytics;

namespace Miraren
{
    /// <summary>
    /// The cafe's game-side analytics calls: star gains, the session, tutorial steps and the CCPA opt-out,
    /// each handed to the providers that log it.
    /// </summary>
    public partial class SkyAnalytics
    {
        public static void LogStars(long oldStars, long newStars)
        {
            foreach (SkyMMPProviderSingular mmp in GetProviders<SkyMMPProviderSingular>())
            {
                mmp.LogStars(oldStars, newStars);
            }
            foreach (SkyMMPProviderTenjin mmp in GetProviders<SkyMMPProviderTenjin>())
            {
                mmp.LogStars(oldStars, newStars);
            }
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogStars(oldStars, newStars);
            }
            foreach (SkyMMPProviderTapjoy mmp in GetProviders<SkyMMPProviderTapjoy>())
            {
                mmp.LogStars(oldStars, newStars);
            }
        }

        /// <summary>
        /// A new play session, with the player's all-time score at its start.
        /// </summary>
        public static void LogSession(int allTimeScore)
        {
            SkyFirebaseAnalyticsSubManager subManager = MetaManager.instance?.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            subManager?.SkyLogFirebaseEvent("session_start", new SkyFirebaseParam[] { new SkyFirebaseParamDouble("score", allTimeScore) });
        }

        public static void LogTutorialStep(string tutorialId, int step, string stepName)
        {
            foreach (SkyMMPProviderFirebase mmp in GetProviders<SkyMMPProviderFirebase>())
            {
                mmp.LogTutorialCompleteStep(tutorialId, step, stepName);
            }
        }

        /// <summary>
        /// Logs a named event with its value to the game's own event log (the tutorial monitor logs each
        /// tutorial's start this way).
        /// </summary>
        public void ServerLogEvent(string eventName, long value)
        {
            SkyDebug.Log($"[SkyAnalytics].ServerLogEvent {eventName}: {value}");
            MetaManager.instance?.GetSubManager<SkyFirebaseAnalyticsSubManager>()?.SkyLogFirebaseEvent(eventName, new SkyFirebaseParam[] { new SkyFirebaseParamDouble("value", value) });
        }

        public static void OnCCPAOptOutChanged(bool isOptOut)
        {
            foreach (SkyMMPProviderSingular mmp in GetProviders<SkyMMPProviderSingular>())
            {
                mmp.OnCCPAOptOutChanged(isOptOut);
            }
        }
    }
}
