/*
 * Runs the pride event's store screen through LiveEventPrideOverlayController, passing Game,
 * GameView and the overlay to it from every override. The parts, the store scroller and its
 * wiring, and the event subscriptions come from the base classes. Store taps reach
 * OnStoreItemSelected here through the binding that the base Awake makes.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The pride event's store screen: the static store screen run by its own controller.
    /// </summary>
    public class LiveEventPrideOverlay : LiveEventStaticStoreOverlay
    {
        /// <summary>
        /// Refresh has no override here, so it still goes to the static store screen's controller.
        /// </summary>
        public override void OnInitialize(LiveEventSeasonData seasonData, bool isLastChance) => LiveEventPrideOverlayController.OnInitialize(Game, GameView, this, seasonData, isLastChance);
        public override void OnUpdateFourFPS(float deltaTime) => LiveEventPrideOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public override void OnOfferSelected(string offerId) => LiveEventPrideOverlayController.OnOfferSelected(Game, GameView, this, offerId);
        public override void OnStoreItemSelected(string itemOfferId) => LiveEventPrideOverlayController.OnStoreItemSelected(Game, GameView, this, itemOfferId);
        public override void OnModelEventLiveEventUpdated(ModelEventLiveEventUpdatedData eventData) => LiveEventPrideOverlayController.OnModelEventLiveEventUpdated(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventPurchased(ModelEventLiveEventPurchasedData eventData) => LiveEventPrideOverlayController.OnModelEventLiveEventPurchased(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventTokenUpdated(ModelEventLiveEventTokenUpdatedData eventData) => LiveEventPrideOverlayController.OnModelEventLiveEventTokenUpdated(Game, GameView, this, eventData);
        public override void OnTooltipButtonClick() => LiveEventPrideOverlayController.OnTooltipButtonClick(Game, GameView, this);
        public override void OnCloseButtonClick() => LiveEventPrideOverlayController.OnCloseButtonClick(Game, GameView, this);
    }
}
