using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemCell; StoreItemCellExt holds its logic.
    /// </summary>
    public class StoreItemCell : EnhancedGridCell
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemCellExt.Initialize(game, gameView, this, offer);
        }

        public void Refresh() => StoreItemCellExt.Refresh(game, gameView, this);

        public void OnPurchaseButtonClick() => StoreItemCellExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => StoreItemCellExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
