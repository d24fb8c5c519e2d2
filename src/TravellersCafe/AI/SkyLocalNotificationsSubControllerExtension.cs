/*
 * Rebuilds the game's scheduled local notifications from the current game state. Event handlers
 * and OnApplicationResume only lower subController.secTillRefresh to 0.1 or 0.5. OnUpdateFourFPS
 * runs ScheduleNotifications once that counter is at or below zero, then resets it to 60.
 * ScheduleNotifications cancels everything already scheduled and collects candidates from the
 * private builders. It sorts them by time, pushes each one later by a per-position minimum and a
 * two-hour gap from the previous one, and then schedules them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public static class SkyLocalNotificationsSubControllerExtension
    {
        /// <summary>
        /// Localization terms for each notification kind; GetLocalizedNotification picks one entry
        /// per scheduling pass.
        /// </summary>
        static string[] tipJarNotifications = { "Notification/TipJar01", "Notification/TipJar02", "Notification/TipJar03" };
        static string[] windmillNotifications = { "Notification/Windmill01", "Notification/Windmill02", "Notification/Windmill03" };
        /// <summary>
        /// This array is replaced by a shuffled copy on every pass of GetNotificationsComeBack, so
        /// its order carries over between passes and only its first two entries are ever shown.
        /// </summary>
        static string[] comeBackNotifications = { "Notification/ComeBack01", "Notification/ComeBack02", "Notification/ComeBack03", "Notification/ComeBack04", "Notification/ComeBack05" };
        static string[] campCheckOut = { "Notification/CampCheckOut01","Notification/CampCheckOut02" };
        static string[] campCheckIn = { "Notification/CampCheckIn01" };
        static string[] erikaUnlock = { "Notification/Erika01" };

        public static void OnApplicationPause(SkyLocalNotificationsSubController subController, GameLogicContext context)
        {
        }

        public static void OnApplicationResume(SkyLocalNotificationsSubController subController, GameLogicContext context)
        {
            // A short countdown rather than an immediate call, so the next OnUpdateFourFPS tick
            // rebuilds the schedule soon after the app resumes.
            subController.secTillRefresh = 0.5f;
        }
        static void ScheduleNotifications(SkyLocalNotificationsSubController subController, GameLogicContext context)
        {
            // Cancelling first means each pass replaces the whole previous schedule instead of
            // adding duplicates to it.
            MetaManager.instance.GetSubManager<SkyNotificationsSubManager>().CancelAllScheduledNotifications();
            SkyDebug.Log("[SkyLocalNotificaitonsSubControllerExtension].OnApplicationPause refreshing notifications");
            List<SkyNotificationData> allData = new List<SkyNotificationData>();
            allData.AddRange(GetNotificationsTruckTips(context));
            allData.AddRange(GetNotificationsWindmillTips(context));
            allData.AddRange(GetNotificationLoginRewards(context));
            allData.AddRange(GetNotificationsTent(context));
            allData.AddRange(GetNotificationGrowPots(context));
            allData.AddRange(GetNotificationSanctuaryClaimCrafts(context));
            allData.AddRange(GetNotificationsComeBack(context));
            // Sorted ascending so a notification's index is its rank among due times; the spacing
            // loop below depends on this order.
            allData.Sort(SortNotification);
            DateTime now = DateTime.Now;
            // Starting from now makes the first notification's two-hour gap count from the current
            // moment.
            DateTime prevTime = DateTime.Now;
            // Each time becomes the latest of its own time, now plus GetTargetNotifyHours(i), and
            // the previous adjusted time plus 2h. Example: items due at +0.5h, +3h and +10h become
            // +2h, +6h and +12h. The results therefore rise strictly, at least two hours apart,
            // and stay sorted.
            for (int i = 0; i < allData.Count; i++)
            {
                int targetNotifyHours = GetTargetNotifyHours(i);
                DateTime adjustedTime = DateTime.Now.AddHours(targetNotifyHours);
                DateTime nextTime = prevTime.AddHours(2);

                if (adjustedTime >= allData[i].notifyTime)
                {
                    allData[i].notifyTime = adjustedTime;
                }
                if (nextTime >= allData[i].notifyTime)
                    allData[i].notifyTime = nextTime;

                // Chaining from the adjusted value, not the original one, lets a delay push every
                // later notification back as well.
                prevTime = allData[i].notifyTime;
            }
            foreach (var notification in allData)
            {
                // Scheduling waits until all times are adjusted, because each adjustment depends
                // on the one before it.
                notification.ScheduleNotification();
            }
        }
        public static void OnUpdateFourFPS(SkyLocalNotificationsSubController subController, GameLogicContext context)
        {
            // Rescheduling happens at most once per countdown; handlers only shorten the countdown
            // and never call ScheduleNotifications directly.
            if (subController.secTillRefresh <= 0)
            {
                ScheduleNotifications(subController, context);
                // After a rebuild the next periodic refresh is 60 counter units away, unless an
                // event shortens it first.
                subController.secTillRefresh = 60;
            }
        }
        /// <summary>
        /// Maps sorted position to the minimum hours from now: 0→2, 1→6, 2→12, 3→18, 4→24, 5→30,
        /// 6→36, 7→42, 8→60, and 9 or more→84. A negative index also gives 2.
        /// </summary>
        static int GetTargetNotifyHours(int index)
        {
            if (index <= 0)
                return 2;
            if (index <= 1)
                return 6;
            if (index <= 2)
                return 12;
            if (index <= 3)
                return 18;
            if (index <= 4)
                return 24;
            if (index <= 5)
                return 30;
            if (index <= 6)
                return 36;
            if (index <= 7)
                return 42;
            if (index <= 8)
                return 60;
            return 84;
        }
        /// <summary>
        /// Ascending comparator on notifyTime for List.Sort. It returns only -1, 0 or 1 from the
        /// sign of the difference, so large gaps cannot overflow an int result.
        /// </summary>
        static int SortNotification(SkyNotificationData data1, SkyNotificationData data2)
        {
            TimeSpan compare = data1.notifyTime - data2.notifyTime;
            if (compare.TotalSeconds < 0)
                return -1;
            if (compare.TotalSeconds > 0)
                return 1;
            return 0; //equal.
        }


        public static void OnModelEventPlayStatsUpdated(SkyLocalNotificationsSubController subController, GameLogicContext context, ModelEventPlayStatsUpdatedData eventData)
        {
            // Only cookie oven time and seed changes affect pot or oven completion, so other stats
            // do not trigger a rebuild.
            if (eventData.playStats == PlayStats.CookiesInOvenTime || eventData.playStats == PlayStats.Seeds)
            {
                subController.secTillRefresh = 0.1f;
            }
        }
        public static void OnModelEventResourceUpdated(SkyLocalNotificationsSubController subController, GameLogicContext context, ModelEventResourceUpdatedData eventData)
        {
            // Only gold and candy currency come from the tip jar and the windmill, whose full
            // times drive two of the notifications.
            if (eventData.specType != SpecType.Gold && eventData.specType != SpecType.CandyCurrency)
                return;
            if (eventData.from == null)
                return;
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
            bool isRefreshTip = false;
            // A rebuild is needed only if one of the sources is the truck or windmill decor slot,
            // because collecting their tips moves their tips-full time.
            foreach (var decor in eventData.from)
            {
                if (decor.templateId == coreGameSettings.cafeTruckDecorSlotId || 
                    decor.templateId == coreGameSettings.bakeryWindmillDecorSlotId)
                {
                    isRefreshTip = true;
                    break;
                }
            }
            if (!isRefreshTip)
                return;

            subController.secTillRefresh = 0.1f;
        }
        public static void OnModelEventBarnItemUpdated(SkyLocalNotificationsSubController subController, GameLogicContext context, ModelEventBarnItemUpdatedData eventData)
        {
            // An unchanged or higher count still triggers a refresh; only a strict decrease is
            // ignored.
            if (eventData.oldItemCount > eventData.newItemCount)
            {
                //i.e. used up certain inventory
                return;
            }
            subController.secTillRefresh = 0.5f;
        }
        public static void OnPostViewEventSanctuaryMakerQueueItemRequested(SkyLocalNotificationsSubController subController, GameLogicContext context, ViewEventSanctuaryMakerQueueItemRequestedData eventData)
        {
            // A new maker queue request changes craft completion times, so the schedule is
            // refreshed shortly after.
            subController.secTillRefresh = 0.5f;
        }
        public static void OnPostViewEventSanctuaryPotGrowItemRequested(SkyLocalNotificationsSubController subController, GameLogicContext context, ViewEventSanctuaryPotGrowItemRequestedData eventData)
        {
            // A new pot grow request changes harvest times, so the schedule is refreshed shortly
            // after.
            subController.secTillRefresh = 0.5f;
        }
        #region Private Methods
        /// <summary>
        /// Picks the term at random.Range(0, terms.Length) and returns it through StringParamLoc's
        /// implicit conversion to string.
        /// </summary>
        private static string GetLocalizedNotification(string[] terms, RandomUtil.Generator random)
        {
            int index = random.Range(0, terms.Length);
            return new StringParamLoc(terms[index]);
        }

        /// <summary>
        /// One notification for when the gold tip jar is full, converted from server time to local
        /// time. Unlike the windmill, it does not depend on any room being unlocked.
        /// </summary>
        static List<SkyNotificationData> GetNotificationsTruckTips(GameLogicContext context)
        {
            //next tips
            DateTimeOffset notifyTime = context.game.GetTipsFullAt(SpecType.Gold);
            ServerTimeSubManager stm = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            string localizedString = GetLocalizedNotification(tipJarNotifications, context.game.Random);
            return new List<SkyNotificationData>() { new SkyNotificationData(stm.ServerToLocalTime(notifyTime).DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedString) };
        }
        static List<SkyNotificationData> GetNotificationsWindmillTips(GameLogicContext context)
        {
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
            // Without the bakery room there is no windmill, so the list is empty.
            if (!context.game.IsRoomUnlocked(coreGameSettings.bakeryRoomId))
                return new List<SkyNotificationData>();
            //next tips
            DateTimeOffset notifyTime = context.game.GetTipsFullAt(SpecType.CandyCurrency);
            ServerTimeSubManager stm = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            string localizedString = GetLocalizedNotification(windmillNotifications, context.game.Random);
            return new List<SkyNotificationData>() { new SkyNotificationData(stm.ServerToLocalTime(notifyTime).DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedString) };
        }
        /// <summary>
        /// Looks at the three camp tents and adds up to two notifications. A check-out notification
        /// fires at the latest camper expiry among occupied tents. A check-in notification is added
        /// if any unlocked tent is empty.
        /// </summary>
        static List<SkyNotificationData> GetNotificationsTent(GameLogicContext context)
        {
            List<SkyNotificationData> allNotifications = new List<SkyNotificationData>();
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
            if (!context.game.IsRoomUnlocked(coreGameSettings.campRoomId))
                return allNotifications;

            List<string> tents = new List<string>();
                tents.Add(coreGameSettings.campTent1DecorSlotId);
                tents.Add(coreGameSettings.campTent2DecorSlotId);
                tents.Add(coreGameSettings.campTent3DecorSlotId);
            string decorSlotIdOfLastCamper = null;
            // The Unix epoch works as a floor, so any real camp-until time replaces it and names
            // its slot.
            DateTimeOffset lastCampedUntil = DateTimeOffset.FromUnixTimeSeconds(0);

            string decorSlotIdAvailable = null;
            foreach(string decorSlotId in tents)
            {
                var decorSlot = context.game.GetDecorSlot(decorSlotId);
                // Tents that are missing or have no unlocked decor are neither free nor occupied
                // and are skipped.
                if (decorSlot == null || decorSlot.unlockedDecorIds == null || decorSlot.unlockedDecorIds.Count <= 0)
                    continue;
                

                // An empty tent sets decorSlotIdAvailable, and a later empty tent overwrites it;
                // only its existence matters below.
                if (!AIDispatchCamp.IsHaveCamper(decorSlot))
                {
                    decorSlotIdAvailable = decorSlotId;
                    continue;
                }

                DateTimeOffset camperExpiry = AIDispatchCamp.GetDecorSlotCampUntil(decorSlot);
                if (camperExpiry > lastCampedUntil)
                {
                    lastCampedUntil = camperExpiry;
                    decorSlotIdOfLastCamper = decorSlotId;
                }
            }


            ServerTimeSubManager stm = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            if (!string.IsNullOrEmpty(decorSlotIdOfLastCamper))
            {
                DateTimeOffset camperExpiryTimeLocal = stm.ServerToLocalTime(lastCampedUntil);
                string localizedNotification = GetLocalizedNotification(campCheckOut, context.game.Random);
                allNotifications.Add(new SkyNotificationData(camperExpiryTimeLocal.DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedNotification));
            }
            if (!string.IsNullOrEmpty(decorSlotIdAvailable))
            {
                string localizedNotification = GetLocalizedNotification(campCheckIn, context.game.Random);
                // Set to the current server time; ScheduleNotifications then moves it to at least
                // its index's minimum and two hours after the previous notification.
                allNotifications.Add(new SkyNotificationData(stm.ServerToLocalTime(ServerTimeSubManager.serverTimeUtc).DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedNotification));
            }
            return allNotifications;
        }
        static List<SkyNotificationData> GetNotificationsComeBack(GameLogicContext context)
        {
            //shuffle notifications
            comeBackNotifications = ArrayUtil.Shuffle(comeBackNotifications, context.game.Random);

            ServerTimeSubManager stm = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            List<SkyNotificationData> allNotifications = new List<SkyNotificationData>();
            // Two come-back reminders: the first 60 to 240 minutes from server now, the second 12
            // to 24 hours (720 to 1440 minutes) from server now.
            for (int i = 0; i < 2; i++)
            {
                // The starting 60 is always overwritten by one of the two branches.
                int minsReturn = 60;
                if (i == 0)
                    minsReturn = context.game.Random.Range(60, 240);
                else
                    minsReturn = context.game.Random.Range(12 * 60, 24 * 60);
                string localizedString = new StringParamLoc(comeBackNotifications[i]);
                allNotifications.Add(new SkyNotificationData(stm.ServerToLocalTime(ServerTimeSubManager.serverTimeUtc.AddMinutes(minsReturn)).DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedString));
            }
            return allNotifications;
        }
        static List<SkyNotificationData> GetNotificationLoginRewards(GameLogicContext context)
        {
            LoginRewardData.GetAll();
            var lastRewardData = LoginRewardData.GetById(context.game.GetLoginRewardId());
            var allNotifications = new List<SkyNotificationData>();
  
            // With no reward data for the current login reward id, no login notification is made.
            if (lastRewardData == null)
                return allNotifications;
            string term = null;
            // If the staff manager has no "MusicianStaffUnitData" entry, the Erika login term is
            // used; otherwise the generic reward term is used.
            if (context.game.staffManager.Get("MusicianStaffUnitData") == null)
                term = "Notification/LoginErika01";
            else
                term = "Notification/LoginReward01";
            // The wait until the next claim is added to server now and converted to local time.
            long secTillReady = context.game.GetLoginRewardSecTillNextClaim(lastRewardData.templateId);
            ServerTimeSubManager stm = MetaManager.instance.GetSubManager<ServerTimeSubManager>();
            string localizedString = new StringParamLoc(term);
            allNotifications.Add(new SkyNotificationData(stm.ServerToLocalTime(ServerTimeSubManager.serverTimeUtc.AddSeconds(secTillReady)).DateTime, SkyNotificationData.NotificationType.PreScheduled, localizedString));
            return allNotifications;
        }

        /// <summary>
        /// Unlike the server-time builders, these times are offsets from local DateTime.Now. A
        /// non-positive notifyTime means nothing is growing, so the list is empty.
        /// </summary>
        static List<SkyNotificationData> GetNotificationGrowPots(GameLogicContext context)
        {
            SanctuaryPotAISubControllerExtension.GetSecTillGrownCached(context.game, out String templateId, out int maxTime, out int notifyTime);
            List<SkyNotificationData> allNotifications= new List<SkyNotificationData>();
            if (notifyTime <= 0)
                return allNotifications; //no notifications

            allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(notifyTime), SkyNotificationData.NotificationType.CropTime, new StringParamLoc("Notification/ReadyToHarvest")));

            // A second, earlier notification is added only when it fires at least 1740 seconds
            // before the harvest one. Example: notifyTime 3600 and maxTime 600 give 3000 ≥ 1740,
            // so both are added, at +10 min and +60 min.
            if (notifyTime - maxTime >= 1740)
            { 
                GrowItemData growItemData = ItemData.GetItemById(templateId) as GrowItemData;
                allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(maxTime), SkyNotificationData.NotificationType.FirstCrop, new StringParamLoc("Notification/FirstCropDone", new[] { growItemData.name })));
            }
            return allNotifications;
        }
        /// <summary>
        /// Checks the two sanctuary maker slots. Slot 1 produces the candy notifications and slot 2
        /// the chocolate ones, all timed from local DateTime.Now.
        /// </summary>
        static List<SkyNotificationData> GetNotificationSanctuaryClaimCrafts(GameLogicContext context)
        {
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();
            SanctuaryAISubControllerExtension.GetCraftCompleteTimesCached(context.game, coreGameSettings.sanctuaryMaker1DecorSlotId, out string templateIdCraftItem1, out long start1, out long end1);
            SanctuaryAISubControllerExtension.GetCraftCompleteTimesCached(context.game, coreGameSettings.sanctuaryMaker2DecorSlotId, out string templateIdCraftItem2, out long start2, out long end2);
            List<SkyNotificationData> allNotifications = new List<SkyNotificationData>();
            // A slot counts only when start is positive and it has a craft item id.
            if (start1 > 0 && !string.IsNullOrEmpty(templateIdCraftItem1))
            {
                // The "all done" notice fires at now + end seconds.
                allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(end1), SkyNotificationData.NotificationType.AllCandy, new StringParamLoc("Notification/AllCandyDone")));

                // Strictly greater than 1740 here, while the grow-pot check uses ≥. Example: start
                // 300 and end 2400 give 2100 > 1740, so a first-item notice at +5 min joins the
                // +40 min one.
                if (end1 - start1 > 1740)
                {
                    CraftItemData craftItemData = ItemData.GetItemById(templateIdCraftItem1) as CraftItemData;
                    allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(start1), SkyNotificationData.NotificationType.FirstCandy, new StringParamLoc("Notification/FirstCandyDone", new[] { craftItemData.name })));
                }
            }

            if (start2 > 0 && !string.IsNullOrEmpty(templateIdCraftItem2))
            {
                // Same rules as slot 1, using the second maker slot and the chocolate notification
                // types and terms.
                allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(end2), SkyNotificationData.NotificationType.AllChoc, new StringParamLoc("Notification/AllChocDone")));

                if (end2 - start2 > 1740)
                {
                    CraftItemData craftItemData = ItemData.GetItemById(templateIdCraftItem2) as CraftItemData;
                    allNotifications.Add(new SkyNotificationData(DateTime.Now.AddSeconds(start2), SkyNotificationData.NotificationType.FirstChoc, new StringParamLoc("Notification/FirstChocDone", new[] { craftItemData.name })));
                }
            }
            return allNotifications;
        }

        #endregion
    }
}
