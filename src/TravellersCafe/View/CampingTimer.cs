/*
 * Counts down a tent camper's time left. Initialize stores the unit and end time, and Refresh runs
 * then and again every frame to show the end time minus the server time on the UITimer.
 */
using System;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The time left of a guest camping in a tent.
    /// </summary>
    public class CampingTimer : MonoBehaviour
    {
        public Miraren.UI.UITimer timer;

        public Unit Unit { get; private set; }
        public DateTimeOffset EndAt { get; private set; }

        public void Initialize(Unit unit, DateTimeOffset endAt)
        {
            Unit = unit;
            EndAt = endAt;
            Refresh();
        }

        void Update()
        {
            Refresh();
        }

        void Refresh()
        {
            TimeSpan timeLeft = EndAt - ServerTimeSubManager.serverTimeUtc;
            // Past the end, the difference turns negative, so it is clamped to zero. For example,
            // an end of 10:05 shows 5 minutes at 10:00 and 0 at 10:06. A missing timer only skips
            // the display.
            timer?.SetTimeSpan(timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero);
        }
    }
}
