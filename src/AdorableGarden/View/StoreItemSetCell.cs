using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemSetCell; StoreItemSetCellExt holds its logic.
    /// </summary>
    public class StoreItemSetCell : EnhancedGridCell
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemSetCellExt.Initialize(game, gameView, this, offerSet);
        }

        public void Refresh() => StoreItemSetCellExt.Refresh(game, gameView, this);
    }
}
