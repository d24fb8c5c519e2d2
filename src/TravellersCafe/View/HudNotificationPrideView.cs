/*
 * Pride event notice on the HUD. Initialize keeps the game and view privately and lets
 * HudNotificationPrideViewController set the notice up. The three live event handlers and the
 * four-per-second update then pass that stored pair, this view and any event data to the same
 * controller.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD notice of the pride event, with an alert while an offer of it is affordable.
    /// </summary>
    public class HudNotificationPrideView : HudNotificationView
    {
        public UIAnchor anchorAlert;

        CoreGame game;
        CoreGameView gameView;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            HudNotificationPrideViewController.OnInitialize(game, gameView, this);
        }

        public void OnModelEventLiveEventUpdated(ModelEventLiveEventUpdatedData eventData) => HudNotificationPrideViewController.OnModelEventLiveEventUpdated(game, gameView, this, eventData);
        public void OnModelEventLiveEventPurchased(ModelEventLiveEventPurchasedData eventData) => HudNotificationPrideViewController.OnModelEventLiveEventPurchased(game, gameView, this, eventData);
        public void OnModelEventLiveEventTokenUpdated(ModelEventLiveEventTokenUpdatedData eventData) => HudNotificationPrideViewController.OnModelEventLiveEventTokenUpdated(game, gameView, this, eventData);
        /// <summary>
        /// There is no timer here. This runs only when some caller invokes it, and its name implies
        /// about four times a second.
        /// </summary>
        public void OnUpdateFourFPS() => HudNotificationPrideViewController.OnUpdateFourFPS(game, gameView, this);
    }
}
