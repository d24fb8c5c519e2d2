/*
 * Runs the stork special guest's gift pick: the player chooses one of the stork's loot chests in a
 * dialog, receives it, and may watch an ad to claim the rest. The handler only finds the stork's
 * unit state and hands the flow to a coroutine on the view. That coroutine drives the dialog, the
 * loot-gain animations and the sub-controller calls in a fixed order: StorkClaimGift after the
 * chosen gift's gain, StorkClaimAll after the other gains, and StorkDone once the dialog has
 * closed.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using System.Collections;
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.View;
    using Miraren.UI;
    using Miraren.UI.MetaUI;
    using UnityEngine;

    public class ViewEventSpecialGuestStorkGiftRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventSpecialGuestStorkGiftRequestedData eventData = (ViewEventSpecialGuestStorkGiftRequestedData)myEventData;

            // A missing stork unit, or one whose state isn't a gift state, throws instead of
            // returning.
            UnitStateStorkGift storkUnitState = context.game.GetUnitByTemplateId("StorkSpecialUnitData")?.unitState as UnitStateStorkGift;
            if (storkUnitState == null)
            {
                throw new UnityException($"[ViewEventSpecialGuestStorkGiftRequestedAIHandler].{nameof(ExecuteInternal)} failed to find Stork unit state");
            }

            context.view.StartCoroutine(OpenGiftDialog(context, storkUnitState));
        }

        // ---

        SkyAssetPrefab giftDialogPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/specialguests/stork/prefabs", "SpecialGuestStorkGiftDialog");

        /// <summary>
        /// Moves a frame at a time through opening the dialog, waiting for a choice, revealing and
        /// granting gifts, the optional ad-backed claim-all, and waiting for the dialog to close.
        /// </summary>
        IEnumerator OpenGiftDialog(GameLogicContext context, UnitStateStorkGift storkUnitState)
        {
            SpecialGuestStorkGiftDialog giftDialog = UIOverlayController.instance
                .CreateOverlay<SpecialGuestStorkGiftDialog>(giftDialogPrefab, null, true);
            SpecialGuestStorkGiftDialogController.Initialize(context.game,
                context.view, giftDialog, storkUnitState.loots);
            giftDialog.Open();

            // Both must hold: the dialog is fully opened and a gift index of 0 or more has been
            // chosen; a negative index means nothing is picked yet.
            while (giftDialog.openState != UIOverlay.OpenState.Opened
                || giftDialog.selectedGiftIndex < 0)
            {
                yield return null;
            }

            int giftIndex = giftDialog.selectedGiftIndex;

            // Reveal the other 2 gifts
            LootData.Chest gift = storkUnitState.loots[giftIndex];
            // Every loot slot is revealed, with the chosen one flagged so the dialog can show it
            // apart from the others.
            for (int i = 0; i < storkUnitState.loots.Length; i++)
            {
                SpecialGuestStorkGiftDialogController.RevealGift(context,
                    giftDialog, i, storkUnitState.loots[i], i == giftIndex);
            }

            SpecialGuestStorkGiftDialogController.ClaimAllStart(context.game, context.view, giftDialog);

            // Play gain for selected gift
            bool isLootGainDone = false;
            LootGainSubView lootGainView = context.view.GetSubView<LootGainSubView>();
            // The callback sets a local flag that the loop below checks, so StorkClaimGift runs
            // only after the chosen gift's animation ends.
            lootGainView.PlayLootGain(context.game, context.view,
                gift, null, default(LootGainSubView.LootGainOverlayOptions), true,
                default(LootGainSubView.FlyupOptions),
                () =>
                {
                    isLootGainDone = true;
                });

            while (!isLootGainDone)
            {
                yield return null;
            }

            SpecialUnitSubController unitCtrl = context.ai.GetSubController<SpecialUnitSubController>();
            unitCtrl.StorkClaimGift(giftIndex);

            // Wait until the dialog is closed?
            while (giftDialog != null && (giftDialog.openState == UIOverlay.OpenState.Opening
                || giftDialog.openState == UIOverlay.OpenState.Opened))
            {
                // Each frame without a Claim All click just waits; if the dialog closes without
                // one, the outer loop ends and StorkClaimAll is never called.
                if (giftDialog == null)
                {
                    break;
                }
                else if (!giftDialog.isClaimAllButtonClicked)
                {
                    yield return null;
                }
                else
                {
                    bool isWatchAdSuccess = false;
                    bool isWatchAdDone = false;
                    // The ad result arrives through a callback, so two flags record whether it
                    // finished and whether it was viewed.
                    context.ai.WatchAd("SpecialGuest_Cafe_Stork", Ads.SkyAdsCategory.SG_Cafe_Stork, (isViewed) =>
                    {
                        isWatchAdSuccess = isViewed;
                        isWatchAdDone = true;
                    });
                    while (!isWatchAdDone)
                    {
                        yield return null;
                    }

                    if (!isWatchAdSuccess)
                    {
                        SkyDebug.LogWarning("[ViewEventSpecialGuestStorkGiftRequestAIHandler] failed to watch ad");
                        // Reset the button, try to watch ad again
                        yield return null;
                        // The flag is cleared a frame after the failure, so the next Claim All
                        // click starts a new ad attempt.
                        giftDialog.isClaimAllButtonClicked = false;
                        // Loop bach to wait for Claim All
                        continue;
                    }

                    SpecialGuestStorkGiftDialogController.ClaimAllDone(context.game, giftDialog);
                    // Once the rest are claimed, the player may close the dialog by tapping its
                    // background.
                    giftDialog.closeOnBackgroundClick = true;

                    // Play gain for the rest of the gifts, then close the dialog
                    int totalGifts = 0;
                    // totalGifts counts only gifts with a fly-up animation, and each finished
                    // animation raises doneGifts. With three loots, index 1 chosen and both others
                    // supporting fly-up, totalGifts ends at 2 and the wait below lasts until both
                    // callbacks have run; gifts without fly-up are only marked claimed.
                    int doneGifts = 0;
                    for (int i = 0; i < storkUnitState.loots.Length; i++)
                    {
                        if (i == giftIndex) continue;

                        LootData.Chest gift2 = storkUnitState.loots[i];

                        // Play gain if supported
                        if (lootGainView.IsSupportFlyUpLootGain(gift2.specType))
                        {
                            totalGifts++;
                            // Each fly-up starts at that gift's button anchor in the dialog.
                            lootGainView.PlayFlyUpLootGain(context.view, gift2, null, new LootGainSubView.FlyupOptions(
                                giftDialog.buttonAnchors[i].transform.position, null,
                                isIgnoreSpecTypeGemFlyupSetting: true), () => { doneGifts++; });
                        }

                        // Permanently mark gift as claimed in UI Dialog
                        // If we want to claim all later instead of after we
                        // can't permanently mark the gift as claimed
                        SpecialGuestStorkGiftDialogController.SetGiftIsClaimed(giftDialog, i, true);
                    }

                    // Wait until all lootGains are done
                    while (doneGifts < totalGifts)
                    {
                        yield return null;
                    }

                    unitCtrl.StorkClaimAll();
                    break;
                }
            }

            // Wait 1 frame before calling StorkDone()
            // In case Restart Core Game is requested in the middle, the order
            // of request could be inverted on the same frame
            yield return null;

            // Wait until the dialog is closed before setting Stork state to Done
            while (giftDialog != null && giftDialog.openState != UIOverlay.OpenState.Closed)
            {
                yield return null;
            }

            // Runs only once the dialog reports Closed or has been destroyed.
            unitCtrl.StorkDone();
        }
    }

    // ---
}
