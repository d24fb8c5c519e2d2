using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using EnhancedUI.EnhancedScroller;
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
