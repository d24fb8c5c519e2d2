/*
 * Runs the decor series overlay. Init sets the title and timer, binds one card per slot from step
 * rewards and costs, and applies states from the stored bought step index. A card click claims
 * only the next unbought step: a free step at once, a paid one after a buy-confirm dialog, each by
 * raising ViewEventDecorSeriesPurchaseRequested. A changed event rebinds and refreshes, or closes
 * the view once the offer is inactive. A purchase refreshes states, then plays the chest opening
 * and an unlock animation on the next card. The window id and next step index are captured before
 * each wait and compared after it, so a change in between drops the action.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSeriesViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, DecorSeriesView view)
        {
            view.titleText.SetText(new StringParamLoc("DecorSeries/Name", System.Array.Empty<object>()), true);
            UpdateTimer(game, view);
            BindSlots(game, gameView, view);
            RefreshStates(game, view);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, DecorSeriesView view)
        {
            // Unloads every slot, including slots hidden for having no rewards.
            for (int i = 0; i < view.slots.Length; i++)
            {
                view.slots[i].Unload();
            }
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, DecorSeriesView view)
        {
            if (game == null) { return; }
            UpdateTimer(game, view);
        }

        public static void OnModelEventDecorSeriesChanged(GardenGame game, GardenGameView gameView, DecorSeriesView view, ModelEventDecorSeriesChangedData eventData)
        {
            // An offer that is no longer active closes the view instead of rebinding.
            if (!DecorSeriesOfferGardenAISubControllerExt.IsActive(game))
            {
                view.RequestClose();
                return;
            }
            // Binding first matters because RefreshStates skips inactive slots and BindSlots
            // decides which are active.
            BindSlots(game, gameView, view);
            RefreshStates(game, view);
        }

        public static void OnModelEventDecorSeriesPurchased(GardenGame game, GardenGameView gameView, DecorSeriesView view, ModelEventDecorSeriesPurchasedData eventData)
        {
            // Card states update at once; the unlock animation waits for the chest opening in the
            // coroutine.
            RefreshStates(game, view);
            view.StartCoroutine(PlayPurchasePresentation(game, gameView, view, eventData.claimed));
        }

        static IEnumerator PlayPurchasePresentation(GardenGame game, GardenGameView gameView, DecorSeriesView view, List<LootResult> claimed)
        {
            // Captured before any waiting so the checks after the chest opening can spot a changed
            // window or step.
            string windowId = game.storeManager.decorSeriesOfferData.windowId;
            int nextIndex = DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game);

            // wait for the chest opening to finish
            if (claimed != null && claimed.Count > 0)
            {
                // Yielding on the chest opening's routine makes the unlock play only after it has
                // finished.
                yield return UIChestOpeningViewExt.PlayChestOpening(game, gameView, claimed);
            }

            // closed/rebuilt/window restarted/claim mismatch → the refreshed state wins, no play
            if (view == null || !view.IsOpen) { yield break; }
            // A next index outside the slot range has no card to animate.
            if (nextIndex < 0 || nextIndex >= view.slots.Length) { yield break; }
            if (game.storeManager.decorSeriesOfferData.windowId != windowId) { yield break; }
            if (DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game) != nextIndex) { yield break; }

            var slot = view.slots[nextIndex];
            // Skips the animation when the slot or one of its parents is inactive.
            if (slot.gameObject.activeInHierarchy)
            {
                Miraren.AnimSimple.PlayById(slot.gameObject, "DecorSeriesUnlock");
            }
        }

        static void BindSlots(GardenGame game, GardenGameView gameView, DecorSeriesView view)
        {
            // A count mismatch is only logged; every slot is still processed, and slots whose step
            // has no rewards are hidden.
            if (DecorSeriesBalance.StepCount != view.slots.Length)
            {
                SkyDebug.LogError("[DecorSeriesViewExt].BindSlots " + DecorSeriesBalance.StepCount + " steps, " + view.slots.Length + " slots");
            }

            for (int i = 0; i < view.slots.Length; i++)
            {
                DecorSeriesCardView slot = view.slots[i];
                List<LootChest> rewards = DecorSeriesOfferGardenAISubControllerExt.GetStepRewards(game, i);
                // Null rewards mean the step has no data: the slot is hidden and left unbound.
                bool hasReward = rewards != null;
                slot.gameObject.SetActive(hasReward);
                if (hasReward)
                {
                    DecorSeriesCardViewExt.Bind(game, gameView, slot, i, rewards, DecorSeriesOfferGardenAISubControllerExt.GetStepCost(i));
                    // Assigning onClick replaces the handler from an earlier bind, so rebinding on
                    // each changed event does not stack handlers.
                    slot.onClick = (index) => OnCardClick(game, gameView, view, index);
                }
            }
        }

        static void RefreshStates(GardenGame game, DecorSeriesView view)
        {
            // Only active slots get a state, and GetState maps each slot index against this bought
            // index.
            int boughtIndex = game.storeManager.decorSeriesOfferData.boughtStepIndex;
            for (int i = 0; i < view.slots.Length; i++)
            {
                if (view.slots[i].gameObject.activeSelf)
                {
                    DecorSeriesCardViewExt.SetState(view.slots[i], DecorSeriesCardViewExt.GetState(i, boughtIndex));
                }
            }
        }

        static void OnCardClick(GardenGame game, GardenGameView gameView, DecorSeriesView view, int index)
        {
            // Example: boughtStepIndex 2 gives nextIndex 3; clicking 1 returns silently, clicking
            // 5 shows the claim-previous text, and clicking 3 goes on to the purchase.
            int nextIndex = game.storeManager.decorSeriesOfferData.boughtStepIndex + 1;
            if (index < nextIndex)
            {
                return; // already claimed — nothing to do
            }
            if (index != nextIndex)
            {
                // a previous step must be claimed first
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(new StringParamLoc("DecorSeries/ClaimPrevious", System.Array.Empty<object>()));
                return;
            }
            List<LootChest> rewards = DecorSeriesOfferGardenAISubControllerExt.GetStepRewards(game, index);
            if (rewards == null)
            {
                return;
            }

            // A null cost marks a free step.
            LootChest cost = DecorSeriesOfferGardenAISubControllerExt.GetStepCost(index);
            if (cost == null)
            {
                // free chest: claim immediately, no dialog
                gameView.ViewEventDecorSeriesPurchaseRequested?.Invoke(EventDataPool.instance.GetViewEventDecorSeriesPurchaseRequestedData(index));
                return;
            }

            // paid chest: confirm with the same bundle-buy dialog the store uses
            StoreBuyConfirmDialog confirmDialog = ViewStoreUtil.OpenBuyConfirmDialog(game, gameView, rewards.ToArray(), cost, null);
            // the dialog is a separate overlay — confirm against the window it was opened on,
            // so a window change between open and accept claims nothing
            string windowId = game.storeManager.decorSeriesOfferData.windowId;
            confirmDialog.AcceptCallback = () =>
            {
                // The dialog closes first, so it closes even when the checks below drop the
                // purchase.
                confirmDialog.RequestClose();
                // a window or step change since opening aborts silently
                if (game.storeManager.decorSeriesOfferData.windowId != windowId) { return; }
                if (DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game) != index) { return; }
                gameView.ViewEventDecorSeriesPurchaseRequested?.Invoke(EventDataPool.instance.GetViewEventDecorSeriesPurchaseRequestedData(index));
            };
        }

        static void UpdateTimer(GardenGame game, DecorSeriesView view)
        {
            // No IsActive check here, unlike the HUD button; a past end time clamps to zero.
            long restTime = DecorSeriesOfferGardenAISubControllerExt.GetWindowEndAt() - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (restTime < 0)
            {
                restTime = 0;
            }
            view.timerText.SetText(TimeUtil.GetTimeSpanString(System.TimeSpan.FromSeconds(restTime), TimeUtil.TimeSpanFormat.SECOND), true);
        }
    }
}
