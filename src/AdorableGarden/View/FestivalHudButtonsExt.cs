/*
 * Keeps a HUD container in step with the festival. It holds one festival button under
 * anchorButton, present only while the festival is active, plus pooled offer buttons for the
 * store's festival offer sets, indexed by offer id in OfferToButton. OnInitialize and a festival
 * change rebuild both; a store update rebuilds the offers; a purchase rebuilds them only when the
 * bought offer has a button. The other handlers forward to FestivalHudButtonExt while
 * FestivalButton is set, and InitializeFestivalButton sets that reference to null whenever it
 * unloads the button.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren;
using System.Collections.Generic;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.View
{
    public static class FestivalHudButtonsExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons)
        {
            // The null-conditional passes a null id when there is no festival manager.
            InitializeFestivalButton(game, gameView, hudButtons, game.festivalManager?.eventId);
            InitializeOfferButtons(game, gameView, hudButtons);
        }
        
        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons)
        {
            if (hudButtons.FestivalButton != null)
            {
                FestivalHudButtonExt.OnUpdateFourFPS(game, gameView, hudButtons.FestivalButton);
            }
        }
        
        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, ModelEventResourceUpdatedData eventData)
        {
            if (hudButtons.FestivalButton != null)
            {
                FestivalHudButtonExt.OnModelEventResourceUpdated(game, gameView, hudButtons.FestivalButton, eventData);
            }
        }
        
        public static void OnModelEventFestivalChanged(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, ModelEventFestivalChangedData eventData)
        {
            // The id comes from the event data rather than from the festival manager.
            InitializeFestivalButton(game, gameView, hudButtons, eventData.newId);
            InitializeOfferButtons(game, gameView, hudButtons);
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, ModelEventSkyStoreUpdatedData eventData)
        {
            if (hudButtons.FestivalButton != null)
            {
                FestivalHudButtonExt.OnModelEventSkyStoreUpdated(game, gameView, hudButtons.FestivalButton, eventData);
            }
            
            // Offer buttons are rebuilt from scratch on every store update, after the festival
            // button has been notified.
            InitializeOfferButtons(game, gameView, hudButtons);
        }

        public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, ModelEventSkyStorePurchasedData eventData)
        {
            if (hudButtons.FestivalButton != null)
            {
                FestivalHudButtonExt.OnModelEventSkyStorePurchased(game, gameView, hudButtons.FestivalButton, eventData);
            }
            
            if (hudButtons.OfferToButton != null)
            {
                foreach (KeyValuePair<string, StoreOfferHudButton> pair in hudButtons.OfferToButton)
                {
                    // A linear scan of the keys. A match rebuilds every offer button, so buying an
                    // offer that has no button causes no rebuild.
                    if (pair.Key == eventData.offerId)
                    {
                        InitializeOfferButtons(game, gameView, hudButtons);
                        break;
                    }
                }
            }
        }

        private static void InitializeFestivalButton(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, string festivalId)
        {
            FestivalDef festivalDef = FestivalDef.GetById(festivalId);

            // A missing definition is treated like an inactive festival.
            if (festivalDef?.IsActive() ?? false)
            {
                // AddOrGetChild reuses an existing festival button, so repeated initialization
                // re-initializes it instead of stacking new ones.
                FestivalHudButton festButton = hudButtons.anchorButton.AddOrGetChild<FestivalHudButton>();
                festButton.Initialize(game, gameView, festivalId);
                hudButtons.FestivalButton = festButton;
            }
            else
            {
                hudButtons.anchorButton.Unload();
                hudButtons.FestivalButton = null;
            }
        }

        private static void InitializeOfferButtons(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons)
        {
            // All pooled buttons and the id map are cleared first, so a rebuild keeps no buttons
            // for offers that are gone.
            hudButtons.offerButtonPool.ReleaseAll();
            hudButtons.OfferToButton?.Clear();

            SkySpecialOfferSetBase[] offerSets = game.storeManager?.skyStoreData?.festOfferSets;
            if (offerSets != null)
            {
                AddOfferButtons(game, gameView, hudButtons, offerSets);
            }
        }

        private static void AddOfferButtons(BaseGame game, BaseGameView gameView, FestivalHudButtons hudButtons, SkySpecialOfferSetBase[] offerSets)
        {
            foreach (SkySpecialOfferSetBase sobs in offerSets)
            {
                // Only SkySpecialOfferSet instances get buttons; other kinds of set in
                // festOfferSets are skipped.
                if (typeof(SkySpecialOfferSet).IsInstanceOfType(sobs))
                {
                    SkySpecialOfferSet offerSet = sobs as SkySpecialOfferSet;
                    if (offerSet.IsExpired()) continue;
                    // Expired sets and sets without a purchasable offer are skipped. A set that
                    // passes gets a button for each of its offers, not only the purchasable ones.
                    if (!offerSet.IsHasPurchasableOffer()) continue;

                    foreach (SkySpecialOffer offer in offerSet.offers)
                    {
                        StoreOfferHudButton offerButtonUis = hudButtons.offerButtonPool.Get<StoreOfferHudButton>();
                        offerButtonUis.Initialize(game, gameView, offerSet, offer.id);

                        if (hudButtons.OfferToButton == null)
                        {
                            // The map is created on first use.
                            hudButtons.OfferToButton = new Dictionary<string, StoreOfferHudButton>();
                        }
                        
                        // Dictionary.Add throws ArgumentException if an offer id repeats across
                        // the shown sets, so offer ids must be unique there.
                        hudButtons.OfferToButton.Add(offer.id, offerButtonUis);
                    }
                }
            }
        }
    }
}
