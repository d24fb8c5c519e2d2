/*
 * Fills and handles a dialog that lists the treasures found so far and offers extra moves. The
 * moves can be paid for by watching an ad or by spending gems, and the festival's special guest
 * unit is shown. The button handlers only raise the dialog's callbacks. The gems path first checks
 * the player's balance. OnContinue marks the dialog as continuing before closing it, so OnClose
 * then skips onCancel.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;
using Miraren.Audio;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerMissedTreasuresDialogExt
    {
        public static void OnInitialize(Model.BaseGame game, BaseGameView gameView, 
            CookieCrackerMissedTreasuresDialog dialog, System.Collections.Generic.List<CookieCrackerTreasure> foundTreasures, 
            System.Collections.Generic.List<CookieCrackerTreasure> hiddenTreasures,
            int adsMovesCount, int gemsMovesCount, Loot.LootChest gemsCost)
        {
            {
                //Found treasures
                CookieCrackerCollectedTreasureListViewExt.Initialize(game, gameView, dialog.treasureListView, foundTreasures, hiddenTreasures);

                // Each found treasure is registered in the list and shown at once, with no reveal
                // animation.
                foreach (var treasure in foundTreasures)
                {
                    CookieCrackerCollectedTreasureView view = CookieCrackerCollectedTreasureListViewExt.RegisterTreasure(dialog.treasureListView, treasure);
                    CookieCrackerCollectedTreasureListViewExt.RevealTreasureInstant(game, gameView, dialog.treasureListView,view, treasure);
                }
            }

            //Additional moves button
            if (adsMovesCount <= 0)
            {
                dialog.cancelButton.gameObject.SetActive(true);

                dialog.adsButton.gameObject.SetActive(false);
            }
            else
            {
                dialog.cancelButton.gameObject.SetActive(false);

                dialog.adsButton.gameObject.SetActive(true);

                // The ad button's cost is one ad watch.
                dialog.adsButton.Initialize(game, gameView, LootChest.ChestWatchAd(1), null);
                dialog.adsButton.GetButtonText().SetText(new StringParamLoc(ScriptLocalization.Festival_CookieCracker.AddMovesCount, adsMovesCount), true);
            }

            // The gems button is set up on every call, with gemsCost as its price and
            // gemsMovesCount in its label.
            dialog.gemsButton.Initialize(game, gameView, gemsCost, null);
            dialog.gemsButton.GetButtonText().SetText(new StringParamLoc(ScriptLocalization.Festival_CookieCracker.AddMovesCount, gemsMovesCount), true);

            //Set unit info
            var specialGuestId = FestivalController.GetCurFestivalController(game).GetFestivalSpecialGuestTemplateId();
            dialog.GetComponent<UIUnitInfo>().Initialize(game, gameView, specialGuestId);
        }

        public static void OnClose(Model.BaseGame game, BaseGameView gameView, CookieCrackerMissedTreasuresDialog dialog)
        {
            // Closing without first continuing counts as cancelling.
            if (!dialog.IsContinue)
                dialog.onCancel?.Invoke();
        }

        public static void OnWatchAdsButtonClick(Model.BaseGame game, BaseGameView gameView, CookieCrackerMissedTreasuresDialog dialog)
        {
            dialog.onWatchAdsButtonClick?.Invoke();
        }

        public static void OnUseGemsButtonClick(Model.BaseGame game, BaseGameView gameView, CookieCrackerMissedTreasuresDialog dialog)
        {
            // The callback runs only when the player has enough. Otherwise the check may open the
            // store instead.
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, dialog.GemsCost))
                dialog.onUseGemsButtonClick?.Invoke();
        }

        public static void OnContinue(CookieCrackerMissedTreasuresDialog dialog)
        {
            // A null dialog is ignored.
            if (dialog == null)
                return;
       
            dialog.IsContinue = true;
            dialog.RequestClose();
        }
    }
}
