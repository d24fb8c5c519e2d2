/*
 * Controls the store button on the HUD. The button is shown only while
 * SkyStoreGardenAISubControllerExt reports the store unlocked, and its alert marker appears when
 * at least one cash-priced offer can still be bought. A store-updated model event reruns
 * OnInitialize, so both the visibility and the alert are recomputed from the current store data. A
 * click opens the store view.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.Util;

namespace Miraren.AdorableGarden.View {
    public static class StoreHudButtonExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreHudButton hudButton) {
            bool isUnlocked = SkyStoreGardenAISubControllerExt.IsUnlocked(game);
            hudButton.button.gameObject.SetActive(isUnlocked);

            UpdateAlert(game, gameView, hudButton);
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, StoreHudButton hudButton) {
            ViewStoreUtil.OpenStoreView(game, gameView);
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, StoreHudButton hudButton, ModelEventSkyStoreUpdatedData eventData) {
            OnInitialize(game, gameView, hudButton);
        }

        public static void UpdateAlert(BaseGame game, BaseGameView gameView, StoreHudButton hudButton) {
            // With no store data loaded, the alert is unloaded and the offer scan is skipped
            // entirely.
            if (game.storeManager.skyStoreData == null) {
                hudButton.anchorAlert.Unload();
                return;
            }

            // Majestic offers only count toward the alert once completedHouseCount has at least
            // one entry.
            bool isCompletedHouseExist = game.houseManager.completedHouseCount.Count > 0;

            // Set by the innermost loop. Each outer loop checks it first, because the innermost
            // break leaves only the innermost foreach.
            bool isCanBeBought = false;
            foreach (SkySpecialOfferType offerType in EnumUtil.GetValues<SkySpecialOfferType>()) {
                if (isCanBeBought) {
                    break;
                }

                if (offerType == SkySpecialOfferType.Undefined) {
                    continue;
                }

                if (offerType == SkySpecialOfferType.Majestic && !isCompletedHouseExist) {
                    continue;
                }

                List<SkySpecialOfferSetBase[]> offersByCategory = game.storeManager.skyStoreData.GetOffersByType(offerType);
                if (offersByCategory == null) {
                    continue;
                }

                foreach (SkySpecialOfferSetBase[] offers in offersByCategory) {
                    if (isCanBeBought) {
                        break;
                    }

                    if (offers == null) {
                        continue;
                    }

                    foreach (SkySpecialOfferSetBase currOfferSet in offers) {
                        if (isCanBeBought) {
                            break;
                        }

                        // Only cash offers count, and a null cost makes the null-conditional
                        // comparison false. A maxPurchaseCount of zero or less counts as
                        // unlimited; otherwise boughtCount must be below it. For example, limit 3
                        // with 2 bought raises the alert, while 3 bought does not.
                        foreach (SkySpecialOffer offer in currOfferSet.offers) {
                            // if pay by cash
                            if (offer.cost?.specType == Loot.SpecType.Cash) {
                                // but can still be purchased (not max purchased)
                                if ((offer.maxPurchaseCount <= 0) ||
                                    ((offer.maxPurchaseCount > 0) && (offer.boughtCount < offer.maxPurchaseCount))) {
                                    isCanBeBought = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The outcome of the whole scan is handed to the alert anchor, which adds or removes
            // its marker accordingly.
            hudButton.anchorAlert.AddOrRemoveChild(isCanBeBought);
        }
    }
}
