/*
 * Sets up and handles the dialog shown when dig moves run out while treasures remain. OnInitialize
 * fills the treasure list, showing each found treasure in its slot without animation, and chooses
 * between an ad offer and a plain cancel button; the gem offer is always shown. Button handlers
 * only raise the dialog's callbacks, with a confirmation popup or a store redirect in front of gem
 * spending. OnContinue marks the dialog as continuing before closing it, so OnClose then skips the
 * cancel callback.
 */
using System.Collections.Generic;
using Miraren;
using Miraren.Ads;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using UnityEngine;
using I2.Loc;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice {
    public static class HarvestSpiceMissedCandiesDialogController {

        // Monobehaviour Function(s)
        public static void OnInitialize(CoreGame game, CoreGameView gameView, HarvestSpiceMissedCandiesDialog dialog, List<HarvestSpiceTreasure> foundTreasures, List<HarvestSpiceTreasure> hiddenTreasures, int adsMovesCount, int gemsMovesCount, LootData.Chest gemsCost) {
            // The list is initialized with both found and hidden treasures before any found
            // treasure is registered.
            HarvestSpiceCollectedTreasureListViewController.Initialize(game, gameView, dialog.treasureListView, foundTreasures, hiddenTreasures);
            // create treasures
            foreach (var treasure in foundTreasures) {
                var collectedView = HarvestSpiceCollectedTreasureListViewController.RegisterTreasure(dialog.treasureListView, treasure);
                // Found treasures are revealed instantly, with none of the map's reveal flight.
                HarvestSpiceCollectedTreasureListViewController.RevealTreasureInstant(game, gameView, dialog.treasureListView, collectedView, treasure);
            }
            // ads
            if (adsMovesCount > 0) {
                dialog.cancelButton.gameObject.SetActive(false);
                dialog.adsButton.gameObject.SetActive(true);
                dialog.adsButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_HarvestSpice.AddMovesCount, adsMovesCount));
                dialog.adsCost.SetChest(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.None));
            } else {
                dialog.cancelButton.gameObject.SetActive(true);
                dialog.adsButton.gameObject.SetActive(false);
            }
            // gems
            dialog.gemsButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_HarvestSpice.AddMovesCount, gemsMovesCount));
            dialog.gemsCost.Initialize(game, gameView, gemsCost);
        }

        public static void OnClose(CoreGame game, CoreGameView gameView, HarvestSpiceMissedCandiesDialog dialog) {
            // onCancel fires only when the dialog closes without the continue flag.
            if (!dialog.IsContinue) {
                dialog.onCancel?.Invoke();
            }
        }

        public static void OnWatchAdsButtonClick(CoreGame game, CoreGameView gameView, HarvestSpiceMissedCandiesDialog dialog) {
            dialog.onWatchAdsButtonClick?.Invoke();
        }

        public static void OnUseGemsButtonClick(CoreGame game, CoreGameView gameView, HarvestSpiceMissedCandiesDialog dialog) {
            // With enough funds, a confirmation popup showing the cost precedes
            // onUseGemsButtonClick; otherwise the store opens for the missing amount and no
            // callback fires.
            if (game.IsHaveEnough(dialog.GemsCost)) {
                PopupMessageManager.instance.PopupMessage(default, ScriptLocalization.Common.AreYouSure, default, default, true, ScriptLocalization.Word.Cancel, dialog.GemsCost, () => {
                    dialog.onUseGemsButtonClick?.Invoke();
                });
            } else {
                StoreOverlayController.OpenStoreByChestWhenNotEnough(game, gameView, dialog.GemsCost);
            }
        }

        public static void OnContinue(HarvestSpiceMissedCandiesDialog dialog) {
            if (dialog != null) {
                // The flag is set before Close so that OnClose, when it runs for this close, does
                // not invoke onCancel.
                dialog.IsContinue = true;
                dialog.Close();
            }
        }
    }
}
