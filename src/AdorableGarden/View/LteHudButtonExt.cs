/*
 * Sets up one HUD button for a live event. Initialize looks up the event definition by id and the
 * controller for its event type, then puts the controller's HUD icon prefab under the button's
 * icon anchor. It then runs UpdateTimer once, which shows or hides the button by the time left. A
 * click opens the store view on the live-events offer type.
 */
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class LteHudButtonExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, LteHudButton hudButton, string liveEventId)
        {
            var liveEvent = LiveEventDef.GetById(liveEventId);
            var controller = LiveEventController.GetLiveEventController(liveEvent.eventType);

            var iconPrefab = controller.GetHudIconPrefab();
            // With no icon prefab the anchor is left unchanged and nothing is added under it.
            if (iconPrefab != null)
            {
                hudButton.anchorIcon.SetPrefab(iconPrefab);
                hudButton.anchorIcon.AddChild();
            }
            
            UpdateTimer(game, gameView, hudButton);
        }
        
        public static void OnButtonClick(BaseGame game, BaseGameView gameView, LteHudButton hudButton)
        {
            var liveEventId = hudButton.LiveEventId;
            ViewStoreUtil.OpenStoreView(game, gameView, SkySpecialOfferType.LiveEvents);
        }
        
        private static void UpdateTimer(BaseGame game, BaseGameView gameView, LteHudButton hudButton)
        {
            var liveEvent = LiveEventDef.GetById(hudButton.LiveEventId);
            // The time left is the event's end in Unix seconds minus the current server UTC time
            // in Unix seconds. For example, endAt 1000 and a server time of 400 give 600 seconds.
            var timeRemainingInSec = liveEvent.endAt -  ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Zero or less means the event has ended, so the button is hidden and its timer text
            // is not updated.
            if (timeRemainingInSec <= 0)
            {
                hudButton.gameObject.SetActive(false);
                return;
            }
            TimeSpan timeSpan = TimeSpan.FromSeconds(timeRemainingInSec);
            hudButton.gameObject.SetActive(true);
            hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.DHM));
        }
    }
}
