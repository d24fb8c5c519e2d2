/*
 * Shows the current live event's last-chance content once the event has ended. The event must
 * still be set in the live event manager, its definition and controller must exist, and it must be
 * unlocked for this game. IsTrigger performs those checks against server time. ExecuteTutorial
 * pauses the AI and refreshes the live event sub controller. It then yields the controller's
 * OnLastChanceHandler coroutine with the season data, records the dismissal and releases the
 * pause. No local flag stops repeats; that is left to the dismissal call.
 */
using System.Collections;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.View;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISoftGuideLiveEventLastChanceSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "SoftGuideLiveEventLastChance";

        public override bool IsTrigger(GameLogicContext context)
        {
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial)
                && context.game.tutorialManager.curTutorial != "None")
            {
                return false;
            }

            if (UIOverlayController.instance.GetFrontOverlay() != null)
            {
                return false;
            }

            // An empty liveEventId means no event is assigned, so there is nothing to resolve.
            if (string.IsNullOrEmpty(context.game.liveEventManager.liveEventId))
            {
                return false;
            }

            LiveEventDefData currentEvent = LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);
            if (currentEvent == null)
            {
                return false;
            }

            // Time comes from server UTC as Unix seconds and is compared directly with the event's
            // startAt and endAt.
            long secondsNow = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (secondsNow < currentEvent.startAt)
            {
                return false;
            }

            // Together with the start check, this lets the guide pass only once secondsNow is at
            // or past endAt; for example, an event ending at 1000 blocks at 999 and passes at
            // 1000.
            if (secondsNow < currentEvent.endAt)
            {
                return false;
            }

            SkyLiveEventController eventController = SkyLiveEventController.GetControllerByEventType(currentEvent.eventType);
            if (eventController == null)
            {
                return false;
            }

            // An event type may have a controller yet still be locked for this player's game.
            if (!eventController.IsEventUnlocked(context.game))
            {
                return false;
            }

            return true;
        }

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsLogAnalytics()
        {
            return false;
        }

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            context.ai.IncPauseLock(TUTORIAL_ID);

            SkyDebug.LogWarning($"[{nameof(TutorialAISoftGuideOfferLastChanceSubController)}].{nameof(ExecuteTutorial)} Start to show last chance offer");

            // Call update here first to prevent infinite open overlay once dismissed
            context.ai.GetSubController<LiveEventAISubController>().OnUpdateFourFPS(context);

            // Looks the controller up again from the current liveEventId instead of reusing
            // IsTrigger's result, because IsTrigger keeps no state.
            SkyLiveEventController eventController =
                SkyLiveEventController.GetControllerByEventType(
                    LiveEventDefData.GetById(context.game.liveEventManager.liveEventId).eventType);
            yield return eventController.OnLastChanceHandler(context,
                context.game.liveEventManager.liveEventSeasonData);

            // To prevent the last chance offer from being shown again once finished - should wait till backend is refreshed
            LiveEventAISubControllerExt.OnDismissLastChance(context.game);

            // Pairs with the IncPauseLock at the start and is reached only after the last-chance
            // handler coroutine finishes.
            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        public override void OnDone(GameLogicContext context)
        {
        }
    }
}
