using System;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A set of offers shown together, one child cell each; the children's purchase requests go
    /// on through the set cell's onPurchaseRequested (StoreItemSetCellExt).
    /// </summary>
    public class StoreItemSetCell : EnhancedGridCell
    {
        public StoreItemCell[] offerCells;
        public Action<string> onPurchaseRequested;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemSetCellExt.Initialize(game, gameView, this, offerSet);
        }

        public override void Refresh() => StoreItemSetCellExt.Refresh(game, gameView, this);
    }
}
