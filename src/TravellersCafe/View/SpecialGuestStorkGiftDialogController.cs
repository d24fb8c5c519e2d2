/*
 * Drives the stork's gift dialog, where the player picks one of several shuffled gift buttons and
 * may then watch an ad to claim the rest. Button clicks only record state on the dialog, in
 * selectedGiftIndex and isClaimAllButtonClicked, for other code to read. ClaimAllStart and
 * ClaimAllDone switch the speech text and the ad buttons. RevealGift and SetGiftIsClaimed turn a
 * gift button into its chest and claimed marker.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using I2.Loc;
using UnityEngine;


namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStorkGiftDialogController
    {
        public static void Initialize(CoreGame game, CoreGameView gameView, SpecialGuestStorkGiftDialog giftDialog, LootData.Chest[] loots)
        {
            // -1 means no gift has been chosen yet; a click sets it to that button's index.
            giftDialog.selectedGiftIndex = -1;
            giftDialog.speechText.SetText(ScriptLocalization.SpecialGuest_Stork.ChooseGift);
            giftDialog.watchAdButtons.SetActive(false);
            // Shuffling with the game's random source decides which prefab lands in which anchor,
            // so buttonPrefabs needs at least as many entries as buttonAnchors.
            giftDialog.buttonPrefabs.Shuffle(game.Random);

            for (int i = 0; i < giftDialog.buttonAnchors.Length; ++i)
            {
                var buttonAnchor = giftDialog.buttonAnchors[i];
                var buttonPrefab = giftDialog.buttonPrefabs[i];
                buttonAnchor.SetPrefab(buttonPrefab);
                var button = buttonAnchor.AddOrGetChild<SpecialGuestStorkGiftButton>();
                button.buttonPanel.SetActive(true);
                button.chestPanel.SetActive(false);
                // Copied on each pass so every lambda captures its own index; a for-loop variable
                // is shared across passes.
                var buttonIndex = i;
                button.onClick -= () =>  OnGiftButtonClick(giftDialog, buttonIndex);
                button.onClick += () =>  OnGiftButtonClick(giftDialog, buttonIndex);
            }

            giftDialog.onClaimAllButtonClick -= () => OnClaimAllButtonClick(giftDialog);
            giftDialog.onClaimAllButtonClick += () => OnClaimAllButtonClick(giftDialog);
        }

        public static void ClaimAllStart(CoreGame game, CoreGameView gameView, SpecialGuestStorkGiftDialog giftDialog)
        {
            giftDialog.speechText.SetText(ScriptLocalization.SpecialGuest_Stork.GiftSelected);
        
            giftDialog.watchAdButtons.SetActive(true);
            // The gift picked, a close leaves the rest unclaimed (and ends the stork's visit).
            giftDialog.CloseButton.gameObject.SetActive(true);
            // The ad cost uses the DailyBonus2 ad category.
            giftDialog.watchAdCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.DailyBonus2));
        
            giftDialog.anim.SetTrigger("SpeechDisplay");
        }

        public static void ClaimAllDone(CoreGame game, SpecialGuestStorkGiftDialog giftDialog)
        {
            giftDialog.speechText.SetText(ScriptLocalization.SpecialGuest_Stork.WatchAdDone);
            
            giftDialog.watchAdButtons.SetActive(false);
            
            giftDialog.anim.SetTrigger("SpeechDisplay");
        }

        public static void OnGiftButtonClick(SpecialGuestStorkGiftDialog dialog, int buttonIndex)
        {
            SkyDebug.Log($"[SpecialGuestStorkGiftDialog].OnGiftButtonClick: {buttonIndex}");
            dialog.selectedGiftIndex = buttonIndex;
        }

        public static void OnClaimAllButtonClick(SpecialGuestStorkGiftDialog dialog)
        {
            SkyDebug.Log($"[SpecialGuestStorkGiftDialog].OnClaimAllButtonClick");
            dialog.isClaimAllButtonClicked = true;
        }

        public static void RevealGift(GameLogicContext context, SpecialGuestStorkGiftDialog dialog, 
            int giftIndex, LootData.Chest giftChest, bool isClaimed)
        {
            // giftIndex indexes buttonAnchors, the anchor position the player clicked, not the
            // prefab order before the shuffle.
            var button = dialog.buttonAnchors[giftIndex].GetChild<SpecialGuestStorkGiftButton>();
            button.buttonPanel.SetActive(false);
            button.chestPanel.SetActive(true);
            
            var uiChest = button.chestInfo;
            uiChest.SetChest(context.game, context.view, giftChest);
            var uiChestInfoCount = uiChest.GetChestInfoUI<UIChestInfoCount>();
            
            // The count is hidden only for a single coin: dropCount 1 with SpecType.Coin hides it,
            // while 2 coins or 1 of any other type shows it. The cast through double to int
            // truncates, so 1.9 counts as 1.
            if (uiChestInfoCount != null &&
                (int)(double)giftChest.dropCount == 1 &&
                giftChest.specType == SpecType.Coin)
            {
                uiChestInfoCount.gameObject.SetActive(false);
            }
            else if (uiChestInfoCount != null)
            {
                uiChestInfoCount.gameObject.SetActive(true);
            }
            // Claimed state is applied after the reveal, so the marker matches isClaimed on the
            // chest that is now visible.
            SetGiftIsClaimed(dialog, giftIndex, isClaimed);
        }

        public static void SetGiftIsClaimed(SpecialGuestStorkGiftDialog dialog, int giftIndex, bool isClaimed)
        {
            var button = dialog.buttonAnchors[giftIndex].GetChild<SpecialGuestStorkGiftButton>();
            button.claimedPanel.SetActive(isClaimed);
        }
    }
}
