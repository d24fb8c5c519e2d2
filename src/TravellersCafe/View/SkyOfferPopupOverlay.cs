/*
 * Stores the game, view, offer set and last-chance flag, subscribes to the offer view's selection
 * and the game's purchase-done event, and lets SkyOfferPopupOverlayController do the work. Update
 * forwards each frame's delta only once Initialize has set Game, and OnClose drops the game
 * subscription.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A popup offer: one offer set's offer, closed when the set ends (unless it is a last chance); the
    /// offer view's selection asks for the purchase, and the offer's purchase done closes it.
    /// </summary>
    public class SkyOfferPopupOverlay : UIOverlay
    {
        public SkySpecialOfferView offerView;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public SkySpecialOfferSet OfferSet { get; private set; }
        public bool IsLastChance { get; private set; }

        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).offerView);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOfferSet offerSet, bool isLastChance)
        {
            Game = game;
            GameView = gameView;
            OfferSet = offerSet;
            IsLastChance = isLastChance;
            // Removing before adding keeps a single subscription when Initialize runs more than
            // once on the same overlay. Removing a handler that was never added does nothing.
            offerView.onOfferSelected -= OnOfferPurchaseRequested;
            offerView.onOfferSelected += OnOfferPurchaseRequested;
            // OnClose undoes only this game subscription. The offerView handler stays in place and
            // is reset on the next Initialize.
            game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
            game.ModelEventGeneralStorePurchaseDone += OnModelEventGeneralStorePurchaseDone;
            OnInitialize(offerSet, isLastChance);
        }

        public override void OnClose()
        {
            // Game is null if the overlay closes before Initialize, in which case there is nothing
            // to unsubscribe.
            if (Game != null)
            {
                Game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
            }
        }

        void Update()
        {
            // Skips frames before Initialize, so Update never hands the controller a null Game.
            if (Game == null)
            {
                return;
            }
            OnUpdate(Time.deltaTime);
        }

        public void OnInitialize(SkySpecialOfferSet offerSet, bool isLastChance) => SkyOfferPopupOverlayController.OnInitialize(Game, GameView, this, offerSet, isLastChance);
        public void OnUpdate(float deltaTime) => SkyOfferPopupOverlayController.OnUpdate(Game, GameView, this, deltaTime);
        public void OnOfferPurchaseRequested(string offerId) => SkyOfferPopupOverlayController.OnOfferPurchaseRequested(Game, GameView, this, offerId);
        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) => SkyOfferPopupOverlayController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);
    }
}
