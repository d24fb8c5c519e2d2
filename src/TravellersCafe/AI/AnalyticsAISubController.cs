namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Sends play analytics: star gains and the session start (four times a second), and marks the
    /// first-time tutorial done when the app is paused during it.
    /// </summary>
    public class AnalyticsAISubController : CoreGameAISubController
    {
        /// <summary>
        /// The star count last reported; -1 until the first update.
        /// </summary>
        public long lastStars = -1;
        public bool isLoggedSession;

        public override void OnUpdateFourFPS() => AnalyticsAISubControllerExt.OnUpdateFourFPS(this, context);

        public override void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                AnalyticsAISubControllerExt.OnApplicationPause(this, context);
            }
        }
    }
}
