using System;

namespace Miraren
{
    /// <summary>
    /// One local notification: when it fires, what kind it is, its (localized) text and an optional picture;
    /// ScheduleNotification hands it to the device.
    /// </summary>
    public class SkyNotificationData
    {
        public enum NotificationType
        {
            GENERIC,
            PreScheduled,
            CropTime,
            FirstCrop,
            AllCandy,
            FirstCandy,
            AllChoc,
            FirstChoc
        }

        public DateTime notifyTime;
        public NotificationType notificationType;
        public StringParamLoc text;
        public string picturePath;

        public SkyNotificationData(DateTime notifyTime, NotificationType notificationType, StringParamLoc text)
        {
            this.notifyTime = notifyTime;
            this.notificationType = notificationType;
            this.text = text;
        }

        public void ScheduleNotification()
        {
            SkyDebug.Log("[SkyNotificationData] Scheduling " + notificationType + " at " + notifyTime + ": " + text);
            LocalNotificationCenter.Schedule(notifyTime, text?.ToString(), picturePath);
        }
    }
}
