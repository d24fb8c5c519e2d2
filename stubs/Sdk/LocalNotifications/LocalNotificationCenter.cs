// Stand-in for the device's local notification service (the Android/iOS notification centre): keeps the scheduled notifications for a test to read; shows nothing.
using System;
using System.Collections.Generic;

public static class LocalNotificationCenter
{
    public class ScheduledNotification
    {
        public DateTime fireTime;
        public string text;
        public string picturePath;
    }

    static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

    public static IReadOnlyList<ScheduledNotification> Scheduled => scheduled;

    public static void Schedule(DateTime fireTime, string text, string picturePath)
    {
        scheduled.Add(new ScheduledNotification { fireTime = fireTime, text = text, picturePath = picturePath });
    }

    public static void CancelAll()
    {
        scheduled.Clear();
    }
}
