/*
 * Drives the grandma pet-event view: decides whether the world and UI parts show, which panels
 * appear, and reacts to clicks and bear currency drops. Initialize wires the click handler and
 * then runs the same visibility refresh that the periodic update and store purchase handlers
 * repeat, so offer timing, unlock state and claimable currency stay current. Clicking plays a drop
 * animation once the bear is unlocked and always raises the view's bear-clicked event.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetGrandmaViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView)
        {
            // Clearing the delegate first means repeated Initialize calls leave exactly one click
            // handler instead of stacking several.
            grandmaView.onButtonClick = null;
            grandmaView.onButtonClick += () => OnButtonClick(game, gameView, grandmaView);
            
            InitializeGrandma(game, gameView, grandmaView);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView)
        {
            InitializeGrandma(game, gameView, grandmaView);
        }

        public static void OnModelEventSkyStorePurchased(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView, ModelEventSkyStorePurchasedData eventData)
        {
            InitializeGrandma(game, gameView, grandmaView);
        }

        public static void OnModelEventPetEventBearDropCurrency(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView, ModelEventPetEventBearDropCurrencyData eventData)
        {
            var rt = grandmaView.button.transform.AsRectTransform();
            var pos = rt.GetScreenPos();
            var subView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            // The floating text is anchored at the button's screen position, showing the pet food
            // sprite followed by the dropped amount.
            subView.ShowFloatingText($"+<sprite name=\"PetFood\">{eventData.dropCount}", pos, grandmaView.transform.GetCanvas(false), -1f);
        }

        private static void InitializeGrandma(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView)
        {
            // Stays false when the offer set is missing, so only an unlocked bear can then make
            // the grandma visible.
            var isBearOfferActive = false;

            var eventDef = PetEventDef.GetById(game.petEventManager.eventId);
            var petEventController = PetEventController.GetPetEventController(eventDef.type);
            var isBearUnlocked = petEventController.IsBearUnlocked(game);
            // The cast gives null both when no set has this id and when the set is not a special
            // offer set.
            var bearOfferSet = game.storeManager.skyStoreData.GetOfferSetByOfferId("Pet_BearSkin_Offer") as SkySpecialOfferSet;
            if (bearOfferSet != null)
            {
                var serverTime = ServerTimeSubManager.serverTimeNow;
                // The start is inclusive and the end exclusive, so the offer counts as over at the
                // exact end time.
                isBearOfferActive = bearOfferSet.start <= serverTime && bearOfferSet.end > serverTime;
            }

            // show grandma if offer active or bear already unlocked
            if (isBearOfferActive || isBearUnlocked)
            {
                grandmaView.worldAll.SetActive(true);
                grandmaView.uiAll.SetActive(true);
                
                var currencyReadyToCollect = petEventController.IsBearCurrencyReadyToClaim(game);
                grandmaView.uiCollectPanel.SetActive(currencyReadyToCollect);
                // Before unlock the locked panel and the embroidery show; after unlock they hide
                // and the grandma shows instead.
                grandmaView.uiLockedPanel.SetActive(!isBearUnlocked);
                grandmaView.grandma.SetActive(isBearUnlocked);
                grandmaView.embroidery.SetActive(!isBearUnlocked);
            }
            else
            {
                grandmaView.worldAll.SetActive(false);
                grandmaView.uiAll.SetActive(false);
            }
        }

        private static void OnButtonClick(GardenGame game, GardenGameView gameView, UIPetGrandmaView grandmaView)
        {
            var eventDef = PetEventDef.GetById(game.petEventManager.eventId);
            var petEventController = PetEventController.GetPetEventController(eventDef.type);
            var bearActive = petEventController.IsBearUnlocked(game);
            
            if (bearActive)
            {
                // The animator is optional, so a missing animator skips only the animation.
                grandmaView.grandmaAnim?.SetTrigger("DropItem");
            }
            
            // Raised whether or not the bear is unlocked; it is skipped only when nothing is
            // subscribed.
            gameView.ViewEventPetBearClicked?.Invoke(EventDataPool.instance.GetViewEventPetBearClickedData());
        }
    }
}
