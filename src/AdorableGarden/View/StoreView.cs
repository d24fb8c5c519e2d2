using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The store screen: the resource bar, the tabs and a free-reward alert on each tab
    /// (StoreViewExt).
    /// </summary>
    public partial class StoreView : UIOverlay
    {
        public UIAnchor anchorResourceView;
        public StoreTabWidget tabWidget;
        /// <summary>
        /// One alert anchor per tab, in tab order.
        /// </summary>
        public UIAnchor[] tabAlerts;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string offerId)
        {
            this.game = game;
            this.gameView = gameView;
            StoreViewExt.Initialize(game, gameView, this, offerId);
        }

        /// <summary>
        /// While open, the store's model updates and purchases reach the view.
        /// </summary>
        public override void OnOpen()
        {
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            StoreViewExt.OnOpen(game, gameView, this);
        }

        public override void OnClose()
        {
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            StoreViewExt.OnClose(game, gameView, this);
        }

        public void OnModelEventSkyStoreUpdated(Miraren.AdorableGarden.EventsData.ModelEventSkyStoreUpdatedData eventData) => StoreViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);

        public void OnModelEventSkyStorePurchased(Miraren.AdorableGarden.EventsData.ModelEventSkyStorePurchasedData eventData) => StoreViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
