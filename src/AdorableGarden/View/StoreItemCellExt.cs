/*
 * Drives one offer cell in the store list. Initialize sets the info panel, purchase button and
 * cost button from an offer. Refresh rebuilds the cell from the store data's entry for the same
 * offer id. A purchase click is forwarded through onPurchaseRequested, and resource updates
 * refresh the cost display when they touch the offer's price.
 */
using Miraren.Util;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemCellExt {
        public static void Initialize(BaseGame game, BaseGameView gameView, StoreItemCell itemCell, SkySpecialOffer offer) {
            itemCell.itemInfo?.Initialize(game, gameView, offer);
            // An offer is sold out only when it has a positive limit that boughtCount has reached,
            // so a limit of 0 or less never sells out. With limit 1 and 1 bought, the button takes
            // the ButtonColor state, the cost button hides and the purchased panel, if present,
            // shows.
            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount) {
                itemCell.purchaseButton.buttonState = ButtonState.ButtonColor;
                itemCell.costButton.gameObject.SetActive(false);
                if (itemCell.purchasedPanel != null) {
                    itemCell.purchasedPanel.SetActive(true);
                }
            } else {
                itemCell.purchaseButton.buttonState = ButtonState.Normal;
                itemCell.costButton.gameObject.SetActive(true);
                itemCell.costButton.Initialize(game, gameView, offer.cost, offer.altCost);
                if (itemCell.purchasedPanel != null) {
                    itemCell.purchasedPanel.SetActive(false);
                }
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, StoreItemCell itemCell) {
            if (itemCell.Offer == null) {
                return;
            }

            // Looks the offer up again by id so the cell reflects the store data's current entry.
            // If the id is no longer there, the cell is left unchanged.
            SkySpecialOffer offer = game.storeManager.skyStoreData.GetOfferById(itemCell.Offer.id);
            if (offer == null) {
                return;
            }

            itemCell.Initialize(game, gameView, offer);
        }

        public static void OnPurchaseButtonClick(BaseGame game, BaseGameView gameView, StoreItemCell itemCell) {
            if (itemCell.Offer != null) {
                // The purchase count is checked again at click time, and a maxed offer is logged
                // instead of raising the request.
                if (!game.storeManager.IsPurchaseCountMaxed(itemCell.Offer.id)) {
                    itemCell.onPurchaseRequested?.Invoke(itemCell.Offer.id);
                } else {
                    SkyDebug.LogError("[StoreItemCellExt].OnPurchaseButtonClick Max purchased count reached. Skipping");
                }
            }
        }

        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, StoreItemCell itemCell, ModelEventResourceUpdatedData eventData) {
            // The cost button is hidden only for a sold-out offer, which needs no refresh.
            // Otherwise it is refreshed only for the resource type of the main cost or of the
            // optional altCost.
            if (itemCell.costButton.gameObject.activeSelf) {
                if (eventData.specType == itemCell.Offer.cost.specType
                    || (itemCell.Offer.altCost != null
                    && eventData.specType == itemCell.Offer.altCost.specType)) {
                    itemCell.costButton.Refresh(game, gameView);
                }
            }
        }
    }
}
