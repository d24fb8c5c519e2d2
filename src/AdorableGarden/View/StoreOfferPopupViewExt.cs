/*
 * Manages a store offer popup. PurchaseStatus is 0 while idle, 1 once a purchase was requested and
 * -1 after the player confirmed closing. A last-chance popup refuses to close while the status is
 * 0 and opens a confirmation dialog instead. That dialog's callback sets -1 and requests the close
 * again, which IsCanClose then allows. A canceled purchase resets the status and the button
 * through OnInitialize.
 */
using I2.Loc;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreOfferPopupViewExt {
        public static void SetIsLastChance(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView, bool isLastChance) {
            popupView.IsLastChance = isLastChance;
            if (popupView.lastChancePanel != null) {
                popupView.lastChancePanel.SetActive(isLastChance);
            }
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView) {
            popupView.PurchaseStatus = 0;
            popupView.purchaseButton.button.buttonState = ButtonState.Normal;
        }

        public static bool IsCanClose(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView) {
            // Ask for confirmation before closing a last chance popup
            if (popupView.IsLastChance && popupView.PurchaseStatus == 0) {
                PopupDialogSubView dialogView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
                dialogView.ShowPopupDialog(ScriptLocalization.Common.AreYouSure, ScriptLocalization.IAP.LastChanceQues,
                    (StringParamLoc)ScriptLocalization.Word.Yes, null, true, ScriptLocalization.Word.Back,
                    () => {
                        popupView.PurchaseStatus = -1;
                        popupView.RequestClose();
                    });

                // Returning false keeps the popup open until the dialog's callback closes it.
                return false;
            }

            return true;
        }

        public static void OnPurchaseButtonClick(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView) {
            // Status 1 lets the popup close without the last-chance prompt while the purchase is
            // pending.
            popupView.PurchaseStatus = 1;
            ViewStoreUtil.RequestOfferPurchase(game, gameView, popupView.Offer?.id);
        }

        public static void OnDetailsButtonClick(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView) {
            StoreBuyConfirmDialog confirmDialog = ViewStoreUtil.OpenBuyConfirmDialog(game, gameView, popupView.Offer.id);
            // Accepting the details dialog closes it and continues through the same purchase path
            // as the popup's own button, so PurchaseStatus becomes 1.
            confirmDialog.AcceptCallback = () => {
                confirmDialog.RequestClose();
                OnPurchaseButtonClick(game, gameView, popupView);
            };
        }

        public static void OnPurchaseRequestCanceled(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView) {
            OnInitialize(game, gameView, popupView);
        }
    }
}
