/*
 * Shows the remaining time of a time-limited pet. OnInitialize fixes EndTime once, and OnUpdate
 * recomputes the span against server time on each call. A given chest supplies the end time as
 * Unix seconds through its drop count, ignoring the pet manager. Without a chest, the pet manager
 * supplies the end time for an unlocked pet.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class PetUnitInfoTimerController
    {
        #region Methods

        public static void OnInitialize(CoreGame game, PetUnitInfoTimer infoTimer, LootData.Chest chest, string unitTemplateId)
        {
            TimeLimitedPetUnitData unitData = UnitData.GetUnitById(unitTemplateId) as TimeLimitedPetUnitData;
            // A template id that is not a time-limited pet hides the main panel and returns early.
            if (unitData == null) { if (infoTimer.mainPanel != null) infoTimer.mainPanel.SetActive(false); return; }

            if (infoTimer.mainPanel != null) infoTimer.mainPanel.SetActive(true);

            if (chest != null)
            {
                infoTimer.EndTime = DateTimeOffset.FromUnixTimeSeconds(chest.dropCount.RoundToLong());
            }
            else
            {
                // The unlock check uses the data's templateId, while the end-time lookup uses the
                // passed id.
                if (game.petManager.IsPetUnlocked(unitData.templateId))
                {
                    infoTimer.EndTime = DateTimeOffset.FromUnixTimeSeconds(game.petManager.GetLimitedTimePetEndTime(unitTemplateId));
                }
                else
                {
                    // The default DateTimeOffset is earlier than any server time, so a locked pet
                    // reads as expired.
                    infoTimer.EndTime = new DateTimeOffset();
                }
            }
            UpdateTimer(infoTimer);
        }

        public static void OnUpdate(CoreGame game, PetUnitInfoTimer infoTimer, LootData.Chest chest, string unitTemplateId, float deltaTime)
        {
            UpdateTimer(infoTimer);
        }

        static void UpdateTimer(PetUnitInfoTimer infoTimer)
        {
            TimeSpan timerTime = infoTimer.EndTime - ServerTimeSubManager.serverTimeNow;
            // The timer hides and the expired panel shows only once the end time has passed.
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
