using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The details of one offer: its info, the items it gives and its purchase button; it closes
    /// once that offer is bought (StoreOfferDetailsViewExt).
    /// </summary>
    public class StoreOfferDetailsView : UIOverlay
    {
        public StoreItemInfo offerInfo;
        public UIObjectPool itemPool;
        public UIAnchor[] anchorItems;
        public UICostButton purchaseButton;
        public SkySpecialOffer Offer;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            Offer = offer;
            StoreOfferDetailsViewExt.OnInitialize(game, gameView, this);
        }

        public void OnPurchaseButtonClick() => StoreOfferDetailsViewExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => StoreOfferDetailsViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
