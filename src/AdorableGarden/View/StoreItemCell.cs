using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One offer in a store list: its info, cost button and sold-out panel; a purchase is
    /// reported through onPurchaseRequested with the offer id (StoreItemCellExt).
    /// </summary>
    public partial class StoreItemCell : EnhancedGridCell
    {
        public StoreItemInfo itemInfo;
        public UIButton purchaseButton;
        public UICostButton costButton;
        public GameObject purchasedPanel;
        public Action<string> onPurchaseRequested;
        public SkySpecialOffer Offer;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            Offer = offer;
            StoreItemCellExt.Initialize(game, gameView, this, offer);
        }

        public override void Refresh() => StoreItemCellExt.Refresh(game, gameView, this);

        public void OnPurchaseButtonClick() => StoreItemCellExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => StoreItemCellExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
