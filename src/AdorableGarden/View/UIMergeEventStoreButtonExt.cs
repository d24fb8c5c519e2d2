/*
 * Drives the merge event's store button. Initialize stores the event's end time from its
 * definition. OnUpdateFourFPS then refreshes a countdown and an alert marker four times a second.
 * A click only invokes the button's onClick delegate, which the owning view assigns.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeEventStoreButtonExt
    {
        // Initialization
        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeEventStoreButton storeButton, string eventId)
        {
            // When no definition exists, the error is logged and EndAt is left unchanged. The
            // per-tick update still runs the timer with whatever EndAt holds.
            MergeEventDef mergeEventDef = MergeEventDef.GetById(eventId);
            if (mergeEventDef == null)
            {
                SkyDebug.LogError($"[{nameof(UIMergeEventStoreButtonExt)}].{nameof(Initialize)}: No {nameof(MergeEventDef)} found for event ID [{eventId}]");
                return;
            }

            storeButton.EndAt = mergeEventDef.endAt;
            UpdateTimer(storeButton);
        }

        // Life cycle
        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeEventStoreButton storeButton)
        {
            UpdateTimer(storeButton);
            UpdateAlert(game, gameView, storeButton);
        }

        // Button click
        public static void OnButtonClick(UIMergeEventStoreButton storeButton)
        {
            storeButton.onClick?.Invoke();
        }

        // Internal
        private static void UpdateTimer(UIMergeEventStoreButton storeButton)
        {
            // EndAt is in Unix seconds and is compared against server time. Once the end has
            // passed, the remaining time is clamped to zero, so the text reads all zeros instead
            // of a negative span.
            TimeSpan duration = DateTimeOffset.FromUnixTimeSeconds(storeButton.EndAt) - ServerTimeSubManager.serverTimeUtc;
            if (duration <= TimeSpan.Zero)
            {
                duration = TimeSpan.Zero;
            }

            storeButton.timerText.SetText(TimeUtil.GetTimeSpanString(duration, TimeUtil.TimeSpanFormat.HHMMSS), true);
        }

        private static void UpdateAlert(HouseGame game, HouseGameView gameView, UIMergeEventStoreButton storeButton)
        {
            bool isAlert = game.IsHaveMergeStoreAlert();
            // The anchor is touched only when the alert state actually changes, so each tick does
            // not add or remove the child again.
            if (storeButton.anchorAlert.IsHaveChild != isAlert)
            {
                storeButton.anchorAlert.AddOrRemoveChild(isAlert);
            }
        }
    }
}
