/*
 * Keeps the device's local notifications in step with the player's saved progress, using the
 * sub-manager's secTillNextNotificationsUpdate field as a shared countdown. The resume and
 * AFK-claim hooks shorten that countdown so a refresh comes soon. The four-FPS update runs only in
 * the boot or lobby scene. When the countdown expires it cancels every scheduled notification and
 * collects candidates from four builders: idle gold full, come-back, challenge house claim and
 * merge energy full. It then sorts them by time, pushes them apart, schedules each one and waits
 * 60 seconds. Each builder reads save data through MetaManager sub-managers and returns null when
 * that data is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Miraren.Account;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using UnityEngine;
namespace Miraren
{
    public static class SkyNotificationsSubManagerExt
    {
        /// <summary>
        /// Localization terms for the idle-gold notification. One is picked at random each time,
        /// and the come-back builder also draws from this array.
        /// </summary>
        private static string[] notificationIdleGold = new string[]
        {
            "Notification/IdleGoldFull01",
            "Notification/IdleGoldFull02",
        };

        /// <summary>
        /// Localization terms for the come-back notifications. GetNotificationsComeBack shuffles
        /// them and writes the result back to this field, so the shuffled order carries over to
        /// later calls.
        /// </summary>
        private static string[] notificationComeBack = new string[]
        {
            "Notification/ComeBack01",
            "Notification/ComeBack02",
            "Notification/ComeBack03",
        };

        /// <summary>
        /// Setting the countdown to 0.5 s makes the next scheduling pass run once half a second of
        /// update time has built up after the app resumes.
        /// </summary>
        public static void OnApplicationResume(SkyNotificationsSubManager subManager)
        {
            subManager.secTillNextNotificationsUpdate = 0.5f;
        }

        /// <summary>
        /// A shorter 0.2 s countdown, so claiming AFK rewards re-times the notifications almost at
        /// once.
        /// </summary>
        public static void OnPlayerClaimAFKRewards(SkyNotificationsSubManager subManager)
        {
            subManager.secTillNextNotificationsUpdate = 0.2f;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the guard below returns when there is no scene
        /// manager, or when the current scene is neither boot nor lobby. Outside those scenes the
        /// countdown is left frozen.
        /// </summary>
        public static void OnUpdateFourFPS_ScheduleNotifications(SkyNotificationsSubManager subManager, MetaManager metaManager, float deltaTime)
        {
            //Eliminate further processing to free resources when in game
            if (SkySceneManager.instance == null || SkySceneManager.instance.GetCurrentSkyScene() != SkyScene.SCENE_BOOT &&
                SkySceneManager.instance.GetCurrentSkyScene() != SkyScene.SCENE_LOBBY)
                return;

            // deltaTime is subtracted on each tick, so the refresh happens on the first tick where
            // the summed ticks reach the value set by a hook or by the 60 s reset.
            subManager.secTillNextNotificationsUpdate -= deltaTime;
            if (subManager.secTillNextNotificationsUpdate > 0f)
                return;

            // Everything already scheduled is cancelled first, so this pass's set replaces the
            // previous one instead of adding duplicates.
            subManager.CancelAllScheduledNotifications();
            SkyDebug.Log("[SkyLocalNotificaitonsSubControllerExtension].OnApplicationPause refreshing notifications");

            List<SkyNotificationData> notifications = new List<SkyNotificationData>();

            //GardenGameIdleRewardsFull
            List<SkyNotificationData> notificationsIdleGold = GetNotificationsGardenGameIdleRewardsFull();
            if (notificationsIdleGold != null)
                notifications.AddRange(notificationsIdleGold);

            //ComeBack
            List<SkyNotificationData> notificationsComeBack = GetNotificationsGardenGameComeBack();
            if (notificationsComeBack != null)
                notifications.AddRange(notificationsComeBack);


            //Challenge House, XCross, Finished! Claim Rewards
            List<SkyNotificationData> notificationChallengeHouseClaimRewardsReady = GetNotificationChallengeHouseClaim();
            if (notificationChallengeHouseClaimRewardsReady != null)
                notifications.AddRange(notificationChallengeHouseClaimRewardsReady);

            //MergeEvent, energy restore to full
            List<SkyNotificationData> notificationMergeEnergyFull = GetNotificationMergeEnergyFull();
            if (notificationMergeEnergyFull != null)
                notifications.AddRange(notificationMergeEnergyFull);

            //Setup notification datetime
            notifications.Sort(SortNotification);
            // Sorting ascending by notifyTime lets the spacing loop walk the notifications in the
            // order they are due.
            DateTime prevHoursTime = DateTime.Now;
            DateTime prevMinuteTime = DateTime.Now;
            // Each notification can only move later, never earlier. It goes to at least now plus
            // GetTargetNotifyHours(i) hours, and to at least 2 minutes after the previous
            // notification's final time. Example: three candidates due in 1 h, 5 h and 5 h end up
            // at now+3 h, now+12 h and now+24 h. The results come out in increasing order, at
            // least 2 minutes apart.
            for (int i = 0; i < notifications.Count; i++)
            {
                TimeSpan spanHours = notifications[i].notifyTime - prevHoursTime;
                TimeSpan spanMinute = notifications[i].notifyTime - prevMinuteTime;
                int targetHours = GetTargetNotifyHours(i);

                DateTime hoursTime = DateTime.Now.AddHours(targetHours);
                // This is measured from the previous notification's adjusted time, not its
                // original one. For the first item it is now plus 2 minutes.
                DateTime minuteTime = prevMinuteTime.AddMinutes(2f);

                if (hoursTime >= notifications[i].notifyTime)
                    notifications[i].notifyTime = hoursTime;

                if (minuteTime >= notifications[i].notifyTime)
                    notifications[i].notifyTime = minuteTime;

                // Only the minute chain is carried forward, and it carries the final adjusted
                // time.
                prevMinuteTime = notifications[i].notifyTime;
            }

            foreach (SkyNotificationData notificationData in notifications)
            {
                // Scheduling waits until every time has been adjusted, because each adjustment
                // depends on the one before it.
                notificationData.ScheduleNotification();
            }

            // Until a hook shortens it again, the next full rebuild happens 60 seconds of lobby or
            // boot time later.
            subManager.secTillNextNotificationsUpdate = 60f;
        }

        /// <summary>
        /// An ascending comparer based on the sign of the time difference. Equal times return 0,
        /// and List.Sort is not stable, so ties keep no set order.
        /// </summary>
        private static int SortNotification(SkyNotificationData data1, SkyNotificationData data2)
        {
            TimeSpan span = data1.notifyTime - data2.notifyTime;
            if (span.TotalSeconds < 0)
            {
                return -1;
            }
            else if (span.TotalSeconds > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps an item's position in the sorted list to its minimum delay in hours: 0→3, 1→12,
        /// 2→24, 3→36, 4→48, 5 and above→60. A negative index also gets 3.
        /// </summary>
        private static int GetTargetNotifyHours(int index)
        {
            if (index <= 0)
                return 3;
            if (index <= 1)
                return 12;
            if (index <= 2)
                return 24;
            if (index <= 3)
                return 36;
            if (index <= 4)
                return 48;
            return 60;
        }

        private static string GetLocalizedNotification(string[] terms)
        {
            // The integer overload of Random.Range excludes its upper bound, so every index from 0
            // to Length-1 can be chosen. The terms array must not be empty.
            string term = terms[UnityEngine.Random.Range(0, terms.Length)];
            StringParamLoc loc = new StringParamLoc(term);
            // The assignment uses StringParamLoc's implicit conversion to string, which gives the
            // text used as the notification body.
            string str = loc;
            return str;
        }

        /// <summary>
        /// Returns one notification, timed for when the AFK rewards will be full. The delay comes
        /// from the player stats and the garden's persistent variables and is added to the local
        /// current time. Returns null if the player sub-manager, garden save or meta save is
        /// missing.
        /// </summary>
        private static List<SkyNotificationData> GetNotificationsGardenGameIdleRewardsFull()
        {
            PlayerDataSubManager playerDataMgr = MetaManager.instance?.GetSubManager<PlayerDataSubManager>();
            if (playerDataMgr == null || playerDataMgr.GetDbPlayer()?.playerData?.gardenSave == null ||
                playerDataMgr.GetDbPlayer()?.playerData?.metaSave == null)
                return null;
            
            GardenSaveGame gameSave = playerDataMgr.GetDbPlayer().playerData.gardenSave;
            
            //Check AFK System, Check contribution towards gold and gems
            float secTillAfkRewardsFull =
                AFKGardenAISubControllerExt.GetSecTillAfkRewardsFull(playerDataMgr.GetDbPlayer().playerData
                    .metaSave.playerStatsManager, gameSave.persistVarsManager);

            DateTimeOffset localTime = DateTimeOffset.Now;
            localTime = localTime.AddSeconds(secTillAfkRewardsFull);
            // ServerToLocalTime is applied to the computed moment before its DateTime is taken as
            // the notify time.
            ServerTimeSubManager serverTimeMgr = MetaManager.instance.GetSubManager<ServerTimeSubManager>();

            string notificationTerm = GetLocalizedNotification(notificationIdleGold);
            
            // The picture is a file in Unity's streaming assets folder, joined onto that folder's
            // path.
            string notificationIconPath = Path.Combine(Application.streamingAssetsPath, "NotifyChestFull.jpg");
            SkyNotificationData notificationData = new SkyNotificationData(serverTimeMgr.ServerToLocalTime(localTime).DateTime,
                SkyNotificationData.NotificationType.GENERIC, notificationTerm);
            notificationData.picturePath = notificationIconPath;

            return new List<SkyNotificationData>()
            {
                notificationData
            };
        }

        /// <summary>
        /// Builds its time, text and picture the same way as the idle-gold builder, so both are due
        /// at the same moment. The spacing loop then puts at least 2 minutes and a later hour
        /// target between them.
        /// </summary>
        private static List<SkyNotificationData> GetNotificationsGardenGameComeBack()
        {
            PlayerDataSubManager playerDataMgr = MetaManager.instance?.GetSubManager<PlayerDataSubManager>();
            if (playerDataMgr == null || playerDataMgr.GetDbPlayer()?.playerData?.gardenSave == null ||
                playerDataMgr.GetDbPlayer()?.playerData?.metaSave == null)
                return null;
            
            GardenSaveGame gameSave = playerDataMgr.GetDbPlayer().playerData.gardenSave;

            //Check AFK System, using gold for come back time
            float secTillAfkRewardsFull =
                AFKGardenAISubControllerExt.GetSecTillAfkRewardsFull(playerDataMgr.GetDbPlayer().playerData
                    .metaSave.playerStatsManager, gameSave.persistVarsManager);

            DateTimeOffset localTime = DateTimeOffset.Now;
            localTime = localTime.AddSeconds(secTillAfkRewardsFull);

            ServerTimeSubManager serverTimeMgr = MetaManager.instance.GetSubManager<ServerTimeSubManager>();

            string notificationTerm = GetLocalizedNotification(notificationIdleGold);
            SkyNotificationData notificationData = new SkyNotificationData(serverTimeMgr.ServerToLocalTime(localTime).DateTime,
                SkyNotificationData.NotificationType.GENERIC, notificationTerm);
            string notificationIconPath = Path.Combine(Application.streamingAssetsPath, "NotifyChestFull.jpg");
            notificationData.picturePath = notificationIconPath;

            return new List<SkyNotificationData>()
            {
                notificationData
            };
        }

        /// <summary>
        /// Reads the last ChallengeHouseManager in the player's aux data and adds one notification
        /// for each house whose status is ReadyToClaim. Returns null if the aux data, the manager
        /// list, its last entry, its houses or the event definition is missing. Returns an empty
        /// list when no house is ready.
        /// </summary>
        private static List<SkyNotificationData> GetNotificationChallengeHouseClaim()
        {
            PlayerAuxSubManager auxMgr = MetaManager.instance?.GetSubManager<PlayerAuxSubManager>();
            if (auxMgr == null || auxMgr.IsInit() == false || auxMgr.GetDbPlayerAux()?.playerAuxData == null ||
                auxMgr.GetDbPlayerAux()?.playerAuxData.challengeHouseManagers == null ||
                auxMgr.GetDbPlayerAux()?.playerAuxData.challengeHouseManagers.LastOrDefault() == null ||
                auxMgr.GetDbPlayerAux()?.playerAuxData.challengeHouseManagers.LastOrDefault().houses == null)
                return null;

            ChallengeHouseManager challengeHouseManager = auxMgr.GetDbPlayerAux()?.playerAuxData.challengeHouseManagers
                .LastOrDefault();
            if (challengeHouseManager == null)
                return null;

            var challengeEventDef = HouseChallengeEventDef.GetEventDef(challengeHouseManager.challengeId);
            if (challengeEventDef == null)
                return null;

            List<SkyNotificationData> notifications = new List<SkyNotificationData>();
            foreach (var house in challengeHouseManager.houses)
            {
                // Houses are keyed by id. A house without a challenge definition is skipped,
                // whatever its status.
                var houseDef = challengeEventDef.GetHouseChallengeDef(house.Key);
                if (houseDef == null)
                    continue;
                
                if (house.Value.status == ChallengeHouseStatus.ReadyToClaim)
                {
                    //Insert notification
                    long readyTimestamp = house.Value.GetReadyToClaimAt();
                    long serverTimestamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                    // Seconds from server time until the house is ready. Example: ready at 1000
                    // with the server at 900 gives 100 s. A time already passed is clamped to 0,
                    // which means now.
                    long diff = readyTimestamp - serverTimestamp;
                    if (diff < 0)
                        diff = 0L;
                    
                    // A one-element array, so the random pick always returns this term.
                    string notificationTerm = GetLocalizedNotification(new string[] {"Challenge/RewardsReadyNotification"});
                    SkyNotificationData notificationClaim = new SkyNotificationData(DateTime.Now.AddSeconds(diff),
                        SkyNotificationData.NotificationType.GENERIC, notificationTerm);
                    string notificationIconPath = Path.Combine(Application.streamingAssetsPath, "NotifyChessBoard.jpg");
                    notificationClaim.picturePath = notificationIconPath;
                    notifications.Add(notificationClaim);
                }
            }

            return notifications;
        }

        /// <summary>
        /// Returns null when the merge event manager is missing, the event is unknown or inactive,
        /// or energy is already at its maximum.
        /// </summary>
        private static List<SkyNotificationData> GetNotificationMergeEnergyFull()
        {
            PlayerDataSubManager playerDataMgr = MetaManager.instance?.GetSubManager<PlayerDataSubManager>();
            if (playerDataMgr == null || playerDataMgr.GetDbPlayer()?.playerData?.gardenSave == null ||
                playerDataMgr.GetDbPlayer()?.playerData?.metaSave == null)
                return null;

            MetaSaveGame metaSave = playerDataMgr.GetDbPlayer().playerData.metaSave;
            if (metaSave.mergeEventManager == null)
                return null;

            MergeEventDef mergeEvent = MergeEventDef.GetById(metaSave.mergeEventManager.eventId);
            if (mergeEvent == null || mergeEvent.IsActive() == false)
                return null;

            int energy = metaSave.mergeEventManager.GetEnergy();
            int energyMax = metaSave.mergeEventManager.GetMaxEnergy();
            if (energy >= energyMax)
                return null;

            long secTillMaxEnergy = metaSave.mergeEventManager.GetSecTillMaxEnergy();
            long serverTimestamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // diff is the absolute Unix second at which energy will be full. Example: server time
            // 1,000,000 plus 3,600 s gives 1,003,600. No notification is made if endAt is at or
            // before that moment.
            long diff = serverTimestamp + secTillMaxEnergy;
            if (diff >= mergeEvent.endAt)
                return null;  //if at that time, it is beyond event end, then is pointless to issue the notification
            
            string notificationTerm = GetLocalizedNotification(new string[] {"Notification/MergeEnergy"});
            // The Unix seconds are converted to local time. Unlike the other builders, no picture
            // path is set here.
            SkyNotificationData notificationClaim = new SkyNotificationData(DateTimeOffset.FromUnixTimeSeconds(diff).LocalDateTime,
                SkyNotificationData.NotificationType.GENERIC, notificationTerm);
            return new List<SkyNotificationData>()
            {
                notificationClaim
            };
        }

        /// <summary>
        /// Builds two come-back notifications from the shuffled terms. The first is 360–720 minutes
        /// after server time and the second 720–2160 minutes after, each converted to local time.
        /// </summary>
        private static List<SkyNotificationData> GetNotificationsComeBack()
        {
            // The generator is seeded from Unity's global random seed, and the same generator
            // drives both the shuffle and the delays.
            RandomUtil.Generator rand = new RandomUtil.Generator(UnityEngine.Random.seed);
            notificationComeBack = ArrayUtil.Shuffle(notificationComeBack, rand);
            
            ServerTimeSubManager serverTimeMgr = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            List<SkyNotificationData> ret = new List<SkyNotificationData>();
            for (int i = 0; i < 2; i++)
            {
                int minutesAfter = 60;
                if (i == 0)
                {
                    minutesAfter = rand.Range(360, 720);
                }
                else
                {
                    minutesAfter = rand.Range(720, 2160);
                }

                // Indexing by i uses the first two shuffled terms, so the array needs at least two
                // entries.
                StringParamLoc notificationTerm = new StringParamLoc(notificationComeBack[i]);
                SkyNotificationData notificationData = new SkyNotificationData(
                    serverTimeMgr.ServerToLocalTime(ServerTimeSubManager.serverTimeUtc.AddMinutes(minutesAfter)).DateTime, 
                    SkyNotificationData.NotificationType.GENERIC, notificationTerm);
                string notificationIconPath = Path.Combine(Application.streamingAssetsPath, "NotifyChestFull.jpg");
                notificationData.picturePath = notificationIconPath;
                
                ret.Add(notificationData);
            }
            return ret;
        }
    }
}
