/*
 * Drives local notification scheduling from the AI loop. OnUpdate only counts the timer down. The
 * four-times-a-second update, the pause and resume hooks and the event handlers hand off to
 * SkyLocalNotificationsSubControllerExtension, which receives this instance and so can read and
 * set the timer.
 */
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Keeps the local notifications scheduled: counts down secTillRefresh and reschedules them all when it
    /// runs out; model events and resuming the app shorten the wait.
    /// </summary>
    public class SkyLocalNotificationsSubController : CoreGameAISubController
    {
        /// <summary>
        /// Starts at half a second, so the first countdown ends half a second into updates.
        /// OnUpdate subtracts with no floor, so the value keeps falling below zero unless something
        /// sets it again.
        /// </summary>
        public float secTillRefresh = 0.5f;

        public override void OnUpdate(float deltaTime)
        {
            secTillRefresh -= deltaTime;
        }

        public override void OnUpdateFourFPS() => SkyLocalNotificationsSubControllerExtension.OnUpdateFourFPS(this, context);

        /// <summary>
        /// Unity calls this with true when the app goes to the background, which runs the pause
        /// handler, and with false when it returns, which runs the resume handler.
        /// </summary>
        public override void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                SkyLocalNotificationsSubControllerExtension.OnApplicationPause(this, context);
            }
            else
            {
                SkyLocalNotificationsSubControllerExtension.OnApplicationResume(this, context);
            }
        }

        /// <summary>
        /// The model and view event handlers only forward, passing the event data unchanged.
        /// </summary>
        public void OnModelEventPlayStatsUpdated(ModelEventPlayStatsUpdatedData eventData) => SkyLocalNotificationsSubControllerExtension.OnModelEventPlayStatsUpdated(this, context, eventData);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => SkyLocalNotificationsSubControllerExtension.OnModelEventResourceUpdated(this, context, eventData);
        public void OnModelEventBarnItemUpdated(ModelEventBarnItemUpdatedData eventData) => SkyLocalNotificationsSubControllerExtension.OnModelEventBarnItemUpdated(this, context, eventData);
        public void OnPostViewEventSanctuaryMakerQueueItemRequested(ViewEventSanctuaryMakerQueueItemRequestedData eventData) => SkyLocalNotificationsSubControllerExtension.OnPostViewEventSanctuaryMakerQueueItemRequested(this, context, eventData);
        public void OnPostViewEventSanctuaryPotGrowItemRequested(ViewEventSanctuaryPotGrowItemRequestedData eventData) => SkyLocalNotificationsSubControllerExtension.OnPostViewEventSanctuaryPotGrowItemRequested(this, context, eventData);
    }
}
