/*
 * Keeps the HUD live-event notification in step with the current season. On initialize and on each
 * four-FPS tick, it looks up the controller for the season's event type. It then refreshes the
 * lock icon and the alert badge from that controller.
 */
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View.LiveEvent
{
	public static class HudNotificationLiveEventViewController
	{
		public static void OnInitialize(CoreGame game, CoreGameView gameView, HudNotificationLiveEventView notifyView)
		{
			LiveEventSeasonData seasonData = game.liveEventManager.liveEventSeasonData;

			UpdateLockIcon(game, gameView, notifyView, seasonData);
			UpdateAlert(game, gameView, notifyView, seasonData);
		}

		public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, HudNotificationLiveEventView notifyView)
		{
			LiveEventSeasonData seasonData = game.liveEventManager.liveEventSeasonData;

			UpdateLockIcon(game, gameView, notifyView, seasonData);
			UpdateAlert(game, gameView, notifyView, seasonData);
		}

		private static void UpdateLockIcon(CoreGame game, CoreGameView gameView, HudNotificationLiveEventView notifyView,
			LiveEventSeasonData seasonData)
		{
			SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(seasonData.eventType);
			bool isLocked = !controller.IsEventUnlocked(game);
			notifyView.SetIsLocked(isLocked);
		}

		private static void UpdateAlert(CoreGame game, CoreGameView gameView, HudNotificationLiveEventView notifyView,
			LiveEventSeasonData seasonData)
		{
			// Views without an alert anchor skip the badge entirely.
			if (notifyView.anchorAlert == null)
			{
				return;
			}

			bool showAlert = false;
			SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(seasonData.eventType);
			// A locked event never shows the alert; showAlert stays false and the badge is
			// removed.
			if (controller.IsEventUnlocked(game))
			{
				showAlert = controller.IsShowNotificationAlert(game, gameView, seasonData);
			}

			notifyView.anchorAlert.AddOrRemoveChild(showAlert);
		}
	}
}
