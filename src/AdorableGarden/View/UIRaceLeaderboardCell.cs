using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Audio;
using Miraren.AdorableGarden.Controller;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.EventsData.Contexts;
using Miraren.AdorableGarden.EventsData.Flags;
using Miraren.AdorableGarden.Log;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Net;
using Miraren.AdorableGarden.Query;
using Miraren.AdorableGarden.Rendering;
using Miraren.AdorableGarden.Settings;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Util;
using Miraren.Audio;
using Miraren.ServerClock.ClientModule;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceLeaderboardCellExt holds its logic.
    /// </summary>
    public class UIRaceLeaderboardCell : EnhancedScrollerCellView
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar> entry)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceLeaderboardCellExt.Initialize(game, gameView, this, eventId, entry);
        }

    }
}
