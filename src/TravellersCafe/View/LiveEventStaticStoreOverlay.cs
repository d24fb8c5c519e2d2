/*
 * Adds the event's store scroller to the live event screen and sends every step to
 * LiveEventStaticStoreOverlayController. Awake builds the base parts first, then the scroller if
 * it is unassigned, and binds the scroller's item selection to OnStoreItemSelected. Because that
 * method is virtual, the taps reach a derived screen's override.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A live event's screen with the event's fixed store under its offers; callbacks appended for the
    /// close run when it closes (LiveEventOverlay).
    /// </summary>
    public class LiveEventStaticStoreOverlay : LiveEventOverlay
    {
        public LiveEventStaticStoreScroller storeScroller;

        protected override void Awake()
        {
            // The base parts come first, so the overlay's own children sit before the store
            // scroller that is added after them.
            base.Awake();
            storeScroller ??= AddPart<LiveEventStaticStoreScroller>("StoreScroller");
            // The handler is added with +=, so any handler already on the scroller keeps running
            // too.
            storeScroller.onOfferSelected += OnStoreItemSelected;
        }

        public override void OnInitialize(LiveEventSeasonData seasonData, bool isLastChance) => LiveEventStaticStoreOverlayController.OnInitialize(Game, GameView, this, seasonData, isLastChance);
        /// <summary>
        /// A derived screen that does not override Refresh shares this routing.
        /// </summary>
        public override void Refresh() => LiveEventStaticStoreOverlayController.Refresh(Game, GameView, this);
        public override void OnUpdateFourFPS(float deltaTime) => LiveEventStaticStoreOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public override void OnOfferSelected(string offerId) => LiveEventStaticStoreOverlayController.OnOfferSelected(Game, GameView, this, offerId);
        public virtual void OnStoreItemSelected(string itemOfferId) => LiveEventStaticStoreOverlayController.OnStoreItemSelected(Game, GameView, this, itemOfferId);
        public override void OnModelEventLiveEventUpdated(ModelEventLiveEventUpdatedData eventData) => LiveEventStaticStoreOverlayController.OnModelEventLiveEventUpdated(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventPurchased(ModelEventLiveEventPurchasedData eventData) => LiveEventStaticStoreOverlayController.OnModelEventLiveEventPurchased(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventTokenUpdated(ModelEventLiveEventTokenUpdatedData eventData) => LiveEventStaticStoreOverlayController.OnModelEventLiveEventTokenUpdated(Game, GameView, this, eventData);
        public override void OnTooltipButtonClick() => LiveEventStaticStoreOverlayController.OnTooltipButtonClick(Game, GameView, this);
        public override void OnCloseButtonClick() => LiveEventStaticStoreOverlayController.OnCloseButtonClick(Game, GameView, this);
    }
}
