/*
 * Updates a HUD notification: the per-frame hook does nothing, the slower pass refreshes the
 * countdown, and SetIsLocked toggles grayscale and lock icon, each only when the view has it.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class HudNotificationViewController
    {
        public static void OnUpdate(
            CoreGame game,
            CoreGameView gameView,
            HudNotificationView notifyView,
            float deltaTime)
        {
        }

        public static void OnUpdateFourFPS(
            CoreGame game,
            CoreGameView gameView,
            HudNotificationView notifyView)
        {
            UpdateTimer(game, gameView, notifyView);
        }

        public static void SetIsLocked(    
            CoreGame game,
            CoreGameView gameView,
            HudNotificationView notifyView,
            bool isLocked)
        {
            if (notifyView.uiGrayscale != null)
            {
                notifyView.uiGrayscale.active = isLocked;
            }
            
            if (notifyView.lockIcon != null)
            {
                notifyView.lockIcon.SetActive(isLocked);
            }
        }
        
        private static void UpdateTimer(CoreGame game, CoreGameView gameView, HudNotificationView notifyView)
        {
            if (notifyView.uiTimer == null)
            {
                return;
            }

            // EndTime is taken as Unix seconds and compared with server time; an end already
            // passed clamps to zero instead of showing a negative span.
            TimeSpan remain = DateTimeOffset.FromUnixTimeSeconds(notifyView.EndTime) - ServerTimeSubManager.serverTimeNow;
            if (remain < TimeSpan.Zero)
            {
                remain = TimeSpan.Zero;
            }

            // Under 12 hours (43200 s) the text turns red, otherwise dark brown; e.g. 11 h 59 m
            // left is red, 12 h 0 m is brown.
            if (remain.TotalSeconds < 12 * 3600)
            {
                notifyView.uiTimer.timerText.SetColor(new Color(1f, 0f, 0f));
            }
            else
            {
                notifyView.uiTimer.timerText.SetColor(new Color(0.259f, 0.122f, 0.047f));
            }
            
            notifyView.uiTimer.SetTimeSpan(remain);
        }
    }
}
