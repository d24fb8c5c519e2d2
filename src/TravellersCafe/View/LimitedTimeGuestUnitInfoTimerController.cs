/*
 * Drives a countdown for a limited-time guest. OnInitialize picks an end time, and OnInitialize
 * and OnUpdate both refresh the display against server time. The display shows the remaining span
 * while it is not negative, and the expired panel after that. When a chest is given, the end time
 * is the chest's drop count read as Unix seconds. Otherwise it comes from the guests manager for
 * an unlocked guest.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class LimitedTimeGuestUnitInfoTimerController
    {
        #region Methods

        public static void OnInitialize(CoreGame game, LimitedTimeGuestUnitInfoTimer infoTimer, LootData.Chest chest, string unitTemplateId)
        {
            LimitedTimeGuestUnitData unitData = UnitData.GetUnitById(unitTemplateId) as LimitedTimeGuestUnitData;
            // An id that is not a limited-time guest hides the whole panel and leaves EndTime
            // unchanged.
            if (unitData == null) { if (infoTimer.mainPanel != null) infoTimer.mainPanel.SetActive(false); return; }

            if (infoTimer.mainPanel != null) infoTimer.mainPanel.SetActive(true);

            if (chest != null)
            {
                infoTimer.EndTime = DateTimeOffset.FromUnixTimeSeconds(chest.dropCount.RoundToLong());
            }
            else
            {
                if (game.guestsManager.IsUnlocked(unitData.guestIndex))
                {
                    infoTimer.EndTime = DateTimeOffset.FromUnixTimeSeconds(game.guestsManager.GetLimitedTimeGuestEndTime(unitTemplateId));
                }
                else
                {
                    // A locked guest gets the default DateTimeOffset, which lies in the past, so
                    // the expired panel shows.
                    infoTimer.EndTime = new DateTimeOffset();
                }
            }
            UpdateTimer(infoTimer);
        }

        public static void OnUpdate(CoreGame game, LimitedTimeGuestUnitInfoTimer infoTimer, LootData.Chest chest, string unitTemplateId, float deltaTime)
        {
            UpdateTimer(infoTimer);
        }

        static void UpdateTimer(LimitedTimeGuestUnitInfoTimer infoTimer)
        {
            TimeSpan timerTime = infoTimer.EndTime - ServerTimeSubManager.serverTimeNow;
            // Exactly zero remaining still counts as running and shows a zero timer.
            if (timerTime < TimeSpan.Zero)
            {
                if (infoTimer.timerPanel != null) infoTimer.timerPanel.SetActive(false);
                if (infoTimer.expiredPanel != null) infoTimer.expiredPanel.SetActive(true);
            }
            else
            {
                if (infoTimer.timerPanel != null) infoTimer.timerPanel.SetActive(true);
                infoTimer.uiTimer?.SetTimeSpan(timerTime);
                if (infoTimer.expiredPanel != null) infoTimer.expiredPanel.SetActive(false);
            }
        }
        #endregion
    }
}
