/*
 * Rebuilds the row of store offer HUD buttons each time the store reports an update. Time-limited
 * offers fill the row first and permanent offers fill the remaining slots, with a shared limit of
 * three buttons. OfferToButton maps each shown offer id to its button and keeps an offer from
 * appearing twice. It is cleared along with the button pool at the start of every rebuild.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.View
{
    public static class StoreOfferHudButtonsExt
    {
        /// <summary>
        /// Left empty: buttons are built only when the store-updated event arrives.
        /// </summary>
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreOfferHudButtons hudButtons)
        {
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, StoreOfferHudButtons hudButtons, ModelEventSkyStoreUpdatedData eventData)
        {
            UpdateUI(game, gameView, hudButtons);
        }

        private static void UpdateUI(BaseGame game, BaseGameView gameView, StoreOfferHudButtons hudButtons)
        {
            // Every button goes back to the pool before rebuilding, so the row never keeps buttons
            // from the previous store state.
            hudButtons.buttonPool.ReleaseAll();
            hudButtons.OfferToButton?.Clear();
            int addedCount = 0;

            // Limited-time offers first
            var limitedTimeOffers = game.storeManager?.skyStoreData?.limitedTimeOffers;
            if (limitedTimeOffers != null)
            {
                // The running count is passed on so both passes share one limit. For example, if 2
                // limited offers are added, the permanent pass starts at 2 and adds at most one
                // more.
                addedCount = AddOfferButtons(game, gameView, hudButtons, limitedTimeOffers, 3, addedCount);
            }

            // Permanent offers next
            var permanentOffers = game.storeManager?.skyStoreData?.permanentOffers;
            if (permanentOffers != null)
            {
                addedCount = AddOfferButtons(game, gameView, hudButtons, permanentOffers, 3, addedCount);
            }
        }

        /// <summary>
        /// Adds buttons from the given sets, starting from startCount, and returns the new total. A
        /// maxButtonCount of zero or less means no limit in the per-offer checks.
        /// </summary>
        private static int AddOfferButtons(BaseGame game, BaseGameView gameView, StoreOfferHudButtons hudButtons, SkySpecialOfferSetBase[] offerSets, int maxButtonCount, int startCount)
        {
            int addedCount = startCount;
            if (maxButtonCount > 0 && addedCount >= maxButtonCount)
            {
                return addedCount;
            }

            foreach (var offerSet in offerSets)
            {
                // Sets that are not SkySpecialOfferSet are always scanned. Time-limited sets are
                // scanned only while unexpired and while they still have something to buy.
                if (!(offerSet is SkySpecialOfferSet limitedOfferSet) || (!limitedOfferSet.IsExpired() && limitedOfferSet.IsHasPurchasableOffer()))
                {
                    foreach (var offer in offerSet.offers)
                    {
                        int boughtCount = offer.boughtCount;
                        int maxPurchaseCount = offer.maxPurchaseCount;
                        // Offers bought up to their purchase limit get no button.
                        if (boughtCount >= maxPurchaseCount)
                        {
                            continue;
                        }

                        // Offers whose generator has no icon prefab are skipped, since the button
                        // could not show one.
                        if (SkyOfferGenerator.GetGeneratorByOfferId(offer.id).GetIconPrefab() == null)
                        {
                            continue;
                        }

                        // The same offer id appearing in more than one set gets only its first
                        // button.
                        if (hudButtons.OfferToButton?.ContainsKey(offer.id) == true)
                        {
                            continue;
                        }

                        var button = hudButtons.buttonPool.Get<StoreOfferHudButton>();
                        button.Initialize(game, gameView, offerSet, offer.id);

                        // The map is created lazily on the first added button. The
                        // null-conditional lookup above covers the case where it does not exist
                        // yet.
                        hudButtons.OfferToButton = hudButtons.OfferToButton ?? new Dictionary<string, StoreOfferHudButton>();
                        hudButtons.OfferToButton.Add(offer.id, button);

                        ++addedCount;
                        if (maxButtonCount > 0 && addedCount >= maxButtonCount)
                        {
                            break;
                        }
                    }

                    if (addedCount >= maxButtonCount)
                    {
                        break;
                    }
                }
            }

            return addedCount;
        }
    }
}
