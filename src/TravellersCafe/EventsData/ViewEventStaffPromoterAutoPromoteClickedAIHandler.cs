/*
 * Opens the staff auto-promote dialog and wires its two buttons. Watching an ad disables both
 * buttons, runs the ad, and on success closes the dialog and forwards a pooled watch-ad promote
 * event to the view; on failure it shows a retry message. Paying with gems asks for confirmation
 * when the player has enough, then closes the dialog and forwards a pooled IAP promote event;
 * otherwise the store opens.
 */
using DG.Tweening;
using I2.Loc;
using LootData;
using Miraren;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventStaffPromoterAutoPromoteClickedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Addressable prefab used to create the auto-promote overlay.
        /// </summary>
        private SkyAssetPrefab promoteDialogPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "units/staff/prefabs", "StaffPromoterAutoPromoteView");
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventStaffPromoterAutoPromoteClickedData eventData = (ViewEventStaffPromoterAutoPromoteClickedData)myEventData;
            CoreGame coreGame = context.game;

            SkyDebug.Log("[CoreGameAI].ViewEventStaffPromoterAutoPromoteClickedAIHandler");

            // If the overlay controller returns no dialog, nothing is opened or wired.
            var promoteDialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<StaffPromoterAutoPromoteView>(promoteDialogPrefab);
            if (promoteDialog == null) {
                return;
            }

            promoteDialog.Initialize(coreGame, context.view);
            promoteDialog.Open();

            promoteDialog.onWatchAdsButtonClick -= () => OnWatchAdsButtonClick(context, promoteDialog);
            // Each lambda captures the context and this dialog instance, so the click handlers act
            // on the dialog they came from.
            promoteDialog.onWatchAdsButtonClick += () => OnWatchAdsButtonClick(context, promoteDialog);

            promoteDialog.onUseGemsButtonClick -= () => OnUseGemsButtonClick(context, promoteDialog);
            promoteDialog.onUseGemsButtonClick += () => OnUseGemsButtonClick(context, promoteDialog);


        }

        private void OnWatchAdsButtonClick(GameLogicContext context, StaffPromoterAutoPromoteView view)
        {
            // make all button disabled
            if (view != null) {
                // Both buttons go to Pending so neither can be pressed while the ad runs; the ad
                // callback restores them.
                view.watchAdsButton.buttonState = ButtonState.Pending;
                view.useGemsButton.buttonState = ButtonState.Pending;
            }

            // The event object is taken from the pool before the ad starts and forwarded only if
            // the ad succeeds.
            var viewEvent = EventDataPool.instance.GetViewEventStaffWatchAdToPromoteData();
            context.ai.WatchAd("Staff_Cafe_Oliver", SkyAdsCategory.StaffPromote, ((success) => {
                if (view != null) {
                    view.watchAdsButton.buttonState = ButtonState.Normal;
                    view.useGemsButton.buttonState = ButtonState.Normal;
                }

                if (success)
                {
                    // On success the dialog closes before the view receives the promote event.
                    view.Close();
                    context.view?.OnViewEventStaffWatchAdToPromote(viewEvent);
                } else
                {
                    // Failure leaves the dialog open with buttons re-enabled and shows a localized
                    // try-later message.
                    UIUtil.AddFloatingText(ScriptLocalization.Error.TryLater);
                }
            }));
        }

        private void OnUseGemsButtonClick(GameLogicContext context, StaffPromoterAutoPromoteView view)
        {
            // The gem price comes from the game, and the same value is checked, shown in the popup
            // and passed to the store.
            var chestCost = context.game.GetIAPAutoPromoteCost();

            if (context.game.IsHaveEnough(chestCost))
            {
                PopupMessageManager.instance.PopupMessage(
                    ScriptLocalization.Promote.AutoPromoteAction,
                    ScriptLocalization.Common.AreYouSure,
                    null,
                    null,
                    true, ScriptLocalization.Word.Cancel, chestCost,
                    () => {
                        view.Close();
                        var viewEvent = EventDataPool.instance.GetViewEventStaffIAPToPromoteData();
                        context.view.OnViewEventStaffIAPToPromote(viewEvent);
                    });
            } else
            {
                // Not enough currency opens the store at the offer for the missing amount instead
                // of the confirmation.
                StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, chestCost);
            }
        }
    }
}
