/*
 * Shows how many purchases of an offer remain. Offers without a limit get their panels hidden.
 * Single-purchase offers that belong to a SkySpecialOfferSet also get their panels hidden, unless
 * showInfoIfHaveCD is on. Every other offer shows its count panel with the remaining count over
 * the limit.
 */
using I2.Loc;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoPurchaseCountExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoPurchaseCount info) {
            bool isCountVisible = false;
            int limit = info.Offer.maxPurchaseCount;
            if (limit <= 0) {
                if (info.panel != null) {
                    info.panel.SetActive(false);
                }
                if (info.purchasedAllPanel != null) {
                    info.purchasedAllPanel.SetActive(false);
                }
                // Setting isCountVisible to true here skips the count display below.
                isCountVisible = true;
            } else if (limit == 1) {
                SkySpecialOfferSetBase setBase = game.storeManager.skyStoreData.GetOfferSetByOfferId(info.Offer.id);
                bool isSet = false;
                if (setBase is SkySpecialOfferSet) {
                    isSet = true;
                }
                if (isSet && !info.showInfoIfHaveCD) {
                    if (info.panel != null) {
                        info.panel.SetActive(false);
                    }
                    if (info.purchasedAllPanel != null) {
                        info.purchasedAllPanel.SetActive(false);
                    }
                    isCountVisible = true;
                }
            }

            if (!isCountVisible) {
                if (info.panel != null) {
                    info.panel.SetActive(true);
                }

                int curCount = info.Offer.boughtCount;
                // Clamped so that a bought count above the limit shows zero. For example, limit 5
                // with 2 bought shows 3 of 5, and with 7 bought shows 0 of 5.
                int remainCount = Mathf.Max(0, limit - curCount);
                // numberOnly uses a bare {0}/{1} pattern. Otherwise, the localized
                // Store.AvailableCount text receives the same two values.
                if (info.numberOnly) {
                    info.countText?.SetText((string)new StringParamLoc("{0}/{1}", remainCount, limit));
                } else {
                    info.countText?.SetText((string)new StringParamLoc(ScriptLocalization.Store.AvailableCount, remainCount, limit));
                }
            }
        }
    }
}
