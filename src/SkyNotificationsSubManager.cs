namespace Miraren
{
    /// <summary>
    /// Keeps the device's local notifications in step with the game: four times a second it ticks
    /// SkyNotificationsSubManagerExt, which rebuilds the schedule when secTillNextNotificationsUpdate
    /// runs out; a resume or an idle-reward claim shortens that wait.
    /// </summary>
    public class SkyNotificationsSubManager : MetaSubManager
    {
        const float FourFPSInterval = 0.25f;

        public float secTillNextNotificationsUpdate;
        float secTillFourFPSTick;

        protected override void OnInit()
        {
            secTillNextNotificationsUpdate = 0f;
        }

        protected override void OnUpdate()
        {
            secTillFourFPSTick -= UnityEngine.Time.deltaTime;
            if (secTillFourFPSTick > 0f)
            {
                return;
            }
            secTillFourFPSTick += FourFPSInterval;
            SkyNotificationsSubManagerExt.OnUpdateFourFPS_ScheduleNotifications(this, MetaManager.instance, FourFPSInterval);
        }

        void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
            {
                OnApplicationResume();
            }
        }

        /// <summary>
        /// Takes back every notification scheduled so far, before a new schedule is made.
        /// </summary>
        public void CancelAllScheduledNotifications()
        {
            SkyDebug.Log("[SkyNotificationsSubManager] Cancelling all scheduled notifications");
            LocalNotificationCenter.CancelAll();
        }

        public void OnApplicationResume() => SkyNotificationsSubManagerExt.OnApplicationResume(this);
        public void OnPlayerClaimAFKRewards() => SkyNotificationsSubManagerExt.OnPlayerClaimAFKRewards(this);
    }
}
