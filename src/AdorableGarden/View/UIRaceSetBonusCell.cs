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
    /// UIRaceSetBonusCellExt holds its logic.
    /// </summary>
    public class UIRaceSetBonusCell : EnhancedScrollerCellView
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, RacePerkDef perkDef, bool isActive)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceSetBonusCellExt.Initialize(game, gameView, this, eventId, perkDef, isActive);
        }

    }
}
