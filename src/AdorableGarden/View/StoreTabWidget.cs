using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using UnityEngine;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreTabWidget; StoreTabWidgetExt holds its logic.
    /// </summary>
    public class StoreTabWidget : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string offerId)
        {
            this.game = game;
            this.gameView = gameView;
            StoreTabWidgetExt.Initialize(game, gameView, this, offerId);
        }

        public void OnOpen() => StoreTabWidgetExt.OnOpen(game, gameView, this);

        public StoreTabSubWidget GetTab(SkySpecialOfferType offerType) => StoreTabWidgetExt.GetTab(game, gameView, this, offerType);

        public void SetTab(SkySpecialOfferType offerType) => StoreTabWidgetExt.SetTab(game, gameView, this, offerType);

        public void OnTabChanged(int tabIndex, bool isDisplay) => StoreTabWidgetExt.OnTabChanged(game, gameView, this, tabIndex, isDisplay);

        public void OnModelEventSkyStoreUpdated(Miraren.AdorableGarden.EventsData.ModelEventSkyStoreUpdatedData eventData) => StoreTabWidgetExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);

        public void OnModelEventSkyStorePurchased(Miraren.AdorableGarden.EventsData.ModelEventSkyStorePurchasedData eventData) => StoreTabWidgetExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
