/*
 * Drives the merge event HUD button: it loads the event controller's icon, shows a countdown to
 * the event end and toggles the "new" and alert badges. Initialization returns early when the
 * event is missing or inactive or has no controller. Otherwise the icon is attached and the timer
 * is drawn once. After that, the four-per-second update refreshes the timer and badges, and a
 * click raises the view event that opens the merge event view.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util.Config;
using System;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

using static TimeUtil;
using Miraren;

namespace Miraren.AdorableGarden.View
{
    public static class MergeHudButtonExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, MergeHudButton hudButton)
        {
            var eventDef = MergeEventDef.GetById(hudButton.MergeEventId);
            if (eventDef == null || eventDef.IsActive() == false)
                return;

            var controller = MergeEventController.GetMergeEventController(eventDef.eventType);
            if (controller == null)
                return;

            var hudIconPrefab = controller.GetHudIconPrefab();
            if (hudIconPrefab != null)
            {
                hudButton.anchorIcon.SetPrefab(hudIconPrefab);
                hudButton.anchorIcon.AddChild();
            }

            UpdateTimer(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, MergeHudButton hudButton)
        {
            UpdateTimer(game, gameView, hudButton);
            UpdateAlerts(game, gameView, hudButton);
        }

        /// <summary>
        /// When the config flag is on and the event has not been opened yet, the "new" badge takes
        /// priority. Any alert badge is removed with its animation stopped, and the energy and
        /// store checks are skipped.
        /// </summary>
        public static void UpdateAlerts(GardenGame game, GardenGameView gameView, MergeHudButton hudButton)
        {
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                var buttonIsNew = game.mergeEventManager.wasEventOpened == false;
                hudButton.anchorNew?.AddOrRemoveChild(buttonIsNew);
                if (buttonIsNew)
                {
                    if(hudButton.anchorAlert.IsHaveChild) {
                        hudButton.anchorAlert.AddOrRemoveChild(false);
                        hudButton.alertAnim.SetTrigger("Stop");
                    }
                    return;
                }
            }

            // Otherwise the alert shows when energy is ten or more; below that, the game's merge
            // store alert callback decides.
            bool mergeHaveAlert = false;
            // if we have enough energy, show alert
            if (game.mergeEventManager.GetEnergy() >= 10)
                mergeHaveAlert = true;
            // else, check the merge store for alerts
            else mergeHaveAlert = game.IsHaveMergeStoreAlert.Invoke();
            
            // show alert if needed
            if (hudButton.anchorAlert.IsHaveChild != mergeHaveAlert)
            {
                // The badge and the animation trigger change only when the state flips, so the
                // four-per-second calls don't restart the pop-up animation on every tick.
                hudButton.anchorAlert.AddOrRemoveChild(mergeHaveAlert);
                // If we DO have the child, reset "pop up" anim, otherwise "stop" so it doesn't play to a partial state
                hudButton.alertAnim.SetTrigger(mergeHaveAlert ? "Reset" : "Stop");
            }
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, MergeHudButton hudButton)
        {
            var data = EventDataPool.instance.GetViewEventMergeEventViewOpenData();
            gameView.ViewEventMergeEventViewOpen?.Invoke(data);
        }

        /// <summary>
        /// endAt is read as Unix seconds. For example, an endAt 3600 seconds past the current
        /// server time gives a one-hour duration, which is formatted as days, hours, minutes and
        /// seconds. Once the duration reaches zero, the whole button is deactivated.
        /// </summary>
        private static void UpdateTimer(GardenGame game, GardenGameView gameView, MergeHudButton hudButton)
        {
            var eventDef = MergeEventDef.GetById(hudButton.MergeEventId);

            var endTime = DateTimeOffset.FromUnixTimeSeconds(eventDef.endAt);

            var durationToEnd = endTime - ServerTimeSubManager.serverTimeUtc;

            if (durationToEnd <= TimeSpan.Zero)
            {
                hudButton.gameObject.SetActive(false);
                return;
            }

            hudButton.gameObject.SetActive(true);
            hudButton.timerText.SetText(GetTimeSpanString(durationToEnd, TimeSpanFormat.d_h_mm_ss));
        }

    }
}
