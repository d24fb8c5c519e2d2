/*
 * Drives the race-event HUD button. It is visible only while the race is unlocked, a live event is
 * active and the aux race manager is ready. While visible it shows a countdown to the event's end,
 * an optional event icon, a "new" badge and a rank-change alert. OnInitialize decides visibility
 * and reruns on aux race updates; the tick, race journal updates and opening the race overlay
 * refresh only the timer and alerts. Each click builds and opens a new race overlay.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class RaceHudButtonExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, RaceHudButton hudButton)
        {
            bool isActive = IsRaceActive(game, gameView, hudButton);

            if (isActive)
            {
                hudButton.gameObject.SetActive(true);


                var iconPrefab = GetIconPrefab();
                // The active controller may supply no HUD icon, in which case the icon anchor is
                // left untouched.
                if (iconPrefab != default)
                {
                    hudButton.anchorIcon.SetPrefab(iconPrefab);
                    hudButton.anchorIcon.AddChild();
                }


                UpdateTimer(game, gameView, hudButton);
                UpdateAlerts(game, gameView, hudButton, isActive);
            }
            else
            {
                hudButton.gameObject.SetActive(false);
            }
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, RaceHudButton hudButton)
        {
            // Hidden buttons skip the tick; only OnInitialize makes them visible again.
            if (hudButton.gameObject.activeSelf)
            {
                UpdateTimer(game, gameView, hudButton);

                // Activity is recomputed on each tick, so the alert follows an event ending or the
                // race manager becoming unready while the button is still shown.
                bool isActive = IsRaceActive(game, gameView, hudButton);
                UpdateAlerts(game, gameView, hudButton, isActive);
            }
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, RaceHudButton hudButton)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.Inline,
                "event/race/shared/prefabs", "UIRaceEventView");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var ui = overlaySubView.Create<UIRaceEventView>(prefab);
            // Either value may be null when no live event is active or no aux race manager exists;
            // both are passed on unchanged.
            string liveEventId = LiveEventDef.GetActive()?.id;
            var leaderboardEntries = game.auxRaceManager?.leaderboardEntries;
            ui.Initialize(game, gameView, liveEventId, leaderboardEntries);

            overlaySubView.Open(ui);
        }

        public static void OnModelEventAuxRaceUpdated(BaseGame game, BaseGameView gameView, RaceHudButton hudButton,
            ModelEventAuxRaceUpdatedData eventData)
        {
            OnInitialize(game, gameView, hudButton);
        }

        public static void OnModelEventRaceJournalUpdated(BaseGame game, BaseGameView gameView, RaceHudButton hudButton,
            ModelEventRaceJournalUpdatedData eventData)
        {
            bool isActive = IsRaceActive(game, gameView, hudButton);
            UpdateAlerts(game, gameView, hudButton, isActive);
        }

        public static void OnOverlayOpen(BaseGame game, BaseGameView gameView, RaceHudButton hudButton,
            UIOverlay overlay)
        {
            if (overlay is UIRaceEventView)
            {
                bool isActive = IsRaceActive(game, gameView, hudButton);
                UpdateAlerts(game, gameView, hudButton, isActive);
            }
        }

        private static bool IsRaceActive(BaseGame game, BaseGameView gameView, RaceHudButton hudButton)
        {
            bool isActive = false;
            
            if (RaceGardenAISubControllerExt.IsRaceUnlocked(game) && LiveEventDef.GetActive() != null)
            {
                // A missing aux race manager counts as not ready.
                if (game.auxRaceManager?.isReady ?? false)
                {
                    isActive = true;
                }
            }

            return isActive;
        }

        private static SkyAssetPrefab GetIconPrefab()
        {
            return LiveEventController.GetActiveLiveEventController()?.GetHudIconPrefab();
        }

        private static void UpdateTimer(BaseGame game, BaseGameView gameView, RaceHudButton hudButton)
        {
            var liveEvent = LiveEventDef.GetActive();
            if (liveEvent == null)
                return;
            
            // Seconds from server time to endAt, clamped at zero. For example, 3725 seconds left
            // becomes 1 h 2 min 5 s for the hours-minutes-seconds format.
            long timeToEnd = liveEvent.endAt - Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (timeToEnd < 0)
                timeToEnd = 0;
            
            var timerText = TimeUtil.GetTimeSpanString(System.TimeSpan.FromSeconds(timeToEnd),
                TimeUtil.TimeSpanFormat.Hours_Minutes_Seconds);
            hudButton.timerText.SetText(timerText);
        }

        /// <summary>
        /// With the live-ops alert config check on, an active event that was never opened shows
        /// "new" and removes the alert. Otherwise the alert is shown while the player's current
        /// rank differs from lastSeenRaceRank, for example rank 4 against a last seen 6.
        /// </summary>
        private static void UpdateAlerts(BaseGame game, BaseGameView gameView, RaceHudButton hudButton, bool isEventActive)
        {
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                var isNewEventTime = isEventActive
                                     && game.liveEventManager.wasEventOpened == false;
                hudButton.anchorNew?.AddOrRemoveChild(isNewEventTime);

                if (isNewEventTime)
                {
                    hudButton.anchorAlert.RemoveChild();
                    return;
                }
            }

            if (isEventActive)
            {
                string playerId = game.GetPlayerId();
                int playerRank = RaceGardenAISubControllerExt.GetPlayerRank(game, playerId);

                if (game.liveEventManager.lastSeenRaceRank != playerRank)
                {
                    hudButton.anchorAlert.AddChild();
                }
                else
                {
                    hudButton.anchorAlert.RemoveChild();
                }
            }
            else
            {
                hudButton.anchorAlert.RemoveChild();
            }
        }
    }
}
