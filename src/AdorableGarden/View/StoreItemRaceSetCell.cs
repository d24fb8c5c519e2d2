using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemRaceSetCellExt holds its logic.
    /// </summary>
    public class StoreItemRaceSetCell : EnhancedScrollerCellView
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemRaceSetCellExt.Initialize(game, gameView, this, offerSet);
        }

    }
}
