using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The page of one store tab: its scroller lists the offers of the tab's offer type and scrolls
    /// to the start offer once built. A tab with a page of its own (the house tab) overrides it.
    /// </summary>
    public class StoreTabSubWidget : MonoBehaviour
    {
        public StoreScrollerBase scroller;

        BaseGame game;
        BaseGameView gameView;

        public virtual void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferType offerType, string startOfferId)
        {
            this.game = game;
            this.gameView = gameView;
            scroller.Initialize(game, gameView, offerType, startOfferId, true, true);
        }

        public virtual void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => scroller.OnRefresh();

        public virtual void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => scroller.OnRefresh();

        public virtual Vector2 GetScreenPosByOfferId(string offerId) => scroller.GetScreenPosByOfferId(offerId);
    }
}
