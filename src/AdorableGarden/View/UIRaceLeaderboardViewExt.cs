/*
 * Shows a standalone leaderboard: the title comes from the race controller for the event's type,
 * and the entries go straight to the scroller, with none of the event screen's score prediction or
 * fixed self cell.
 */
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceLeaderboardViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceLeaderboardView leaderboardView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            // The as cast gives null for a non-race controller, and the next line would then
            // throw.
            RaceLiveEventController raceController = LiveEventController.GetLiveEventController(LiveEventDef.GetById(eventId).eventType) as RaceLiveEventController;
            leaderboardView.titleText.SetText(raceController.GetEventName(), true);
            leaderboardView.leaderboardScroller.Initialize(game, gameView, eventId, leaderboardEntries, false, false);
        }
    }
}
