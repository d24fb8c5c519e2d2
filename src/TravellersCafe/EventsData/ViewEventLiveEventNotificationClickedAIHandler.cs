/*
 * Handles a click on a live event notification. It checks that a season is loaded, that the season
 * is active and that its id matches the season id carried by the event, and only then passes the
 * click to the controller registered for the season's event type. Each failed check logs an error
 * and returns without changing anything.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventLiveEventNotificationClickedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventLiveEventNotificationClickedData)myEventData;
			var currentSeason = context.game.liveEventManager.liveEventSeasonData;
			if (currentSeason == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventNotificationClickedAIHandler)}] Null seasonData");
				return;
			}

			if (!currentSeason.IsActive())
			{
				long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
				SkyDebug.Log($"[{nameof(ViewEventLiveEventNotificationClickedAIHandler)}] Season is not active: {currentSeason.id} nowUnix: {nowUnix} startAt: {currentSeason.startAt} endAt: {currentSeason.endAt}");
                global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventNotificationClickedAIHandler)}] season is not active");
                return;
			}

			// The click is honoured only for the season it was raised for; an event carrying any
			// other season id is rejected.
			if (eventData.liveEventSeasonId != currentSeason.id)
			{
                global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventNotificationClickedAIHandler)}] season mismatch");
                return;
            }

			var ctrl = context.ai.GetSubController<LiveEventAISubController>();
			
			{
				var eventSpecificCtrl = SkyLiveEventController.GetControllerByEventType(currentSeason.eventType);
				// Event types with no registered controller are ignored here without a log.
				if (eventSpecificCtrl == null)
				{
					return;
				}
				eventSpecificCtrl.OnNotificationClickedAIHandler(context, currentSeason);
			}
		}
	}
}
