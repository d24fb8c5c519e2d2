using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreOfferDetailsView; StoreOfferDetailsViewExt holds its logic.
    /// </summary>
    public class StoreOfferDetailsView : UIOverlay
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreOfferDetailsViewExt.OnInitialize(game, gameView, this);
        }

        public void OnPurchaseButtonClick() => StoreOfferDetailsViewExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => StoreOfferDetailsViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
