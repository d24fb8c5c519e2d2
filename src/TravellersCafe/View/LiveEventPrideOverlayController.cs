/*
 * Drives the live-event pride overlay. It fills the store scroller and the first row of event
 * offers, keeps a countdown to the season end, and turns offer or store clicks into purchase
 * requests that raise view events. Model events either close the overlay, re-run initialization,
 * or swap in new season data and refresh the views. Closing during a last-chance showing can first
 * open a warning dialog when something is still buyable. Most methods read overlay.SeasonData, so
 * it must be set before they run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Debug = SkyDebug;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Analytics;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventPrideOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, LiveEventSeasonData seasonData, bool isLastChance)
        {
            // seasonData
            if (seasonData == null)
            {
                // Without season data there is nothing to show, so the overlay closes right away.
                SkyDebug.LogError(
                    $"[{nameof(LiveEventPrideOverlayController)}].{nameof(OnInitialize)}: Null season data");

                overlay.Close();
                return;
            }

            // UpdateTimer reads overlay.SeasonData, not the seasonData argument, and may close the
            // overlay if the season has ended.
            UpdateTimer(overlay);

            // Event scroller
            overlay.storeScroller.Initialize(game, gameView, true, seasonData);

            // Offer views
            SkySpecialOfferRow offerRow = overlay.SeasonData.eventOfferSet.offerRows[0];
            // Only the first offer row is shown, taken from overlay.SeasonData; offers beyond the
            // number of views are logged and skipped.
            for (int i = 0; i < offerRow.offers.Length; i++)
            {
                if (i >= overlay.offerViews.Length)
                {
                    Debug.LogError($"[{nameof(LiveEventPrideOverlayController)}].{nameof(OnInitialize)}: Not enough UI views for offers");
                    break;
                }

                SkySpecialOfferView offerView = overlay.offerViews[i];
                offerView.Initialize(game, gameView, seasonData.eventOfferSet, offerRow.offers[i]);
                // Removing the handler before adding it keeps a single subscription when
                // OnInitialize runs again for the same overlay, as it does on live-event updates.
                offerView.onOfferSelected -= overlay.OnOfferSelected;
                offerView.onOfferSelected += overlay.OnOfferSelected;
            }
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, float deltaTime)
        {
            UpdateTimer(overlay);
        }

        public static void OnOfferSelected(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, string offerId)
        {
             Debug.Log($"[{nameof(LiveEventPrideOverlayController)}].{nameof(OnOfferSelected)}: {offerId}");

            // offer data
            SkySpecialOffer offerData = overlay.SeasonData.eventOfferSet.FindOfferById(offerId);
            // The purchase callback receives whether the offer was paid by ad. It forwards that
            // flag, with the overlay's last-chance flag, as a live-event offer purchase view
            // event.
            StoreUtil.RequestOfferPurchase(
                game,
                gameView, 
                offerData,
                (isWatchAd) =>
                {
                    gameView.OnViewEventLiveEventOfferPurchase(
                        EventDataPool.instance.GetViewEventLiveEventOfferPurchaseData(offerId, isWatchAd, true, overlay.IsLastChance));
                });
        }

        public static void OnStoreItemSelected(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, string itemOfferId)
        {
            Debug.LogWarning($"[{nameof(LiveEventPrideOverlayController)}].OnStoreItemClicked: {itemOfferId}");

            // offer data
            SkySpecialOffer offerData = overlay.SeasonData.eventStore.FindOfferById(itemOfferId);
            // This is the same flow as OnOfferSelected, but the offer is looked up in the event
            // store and raised as a store purchase.
            StoreUtil.RequestOfferPurchase(
                game, 
                gameView, 
                offerData, 
                (isWatchAd) =>
                {
                    gameView.OnViewEventLiveEventStorePurchase(
                        EventDataPool.instance.GetViewEventLiveEventStorePurchaseData(itemOfferId, isWatchAd, overlay.IsLastChance));
                });
        }

        // ---------------------------------------------------
        //   Section: Model Events
        // ---------------------------------------------------
        public static void OnModelEventLiveEventUpdated(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, ModelEventLiveEventUpdatedData eventData)
        {
            // A different season id, including a change to or from null, closes the overlay. The
            // same id re-initializes it with the new data and keeps the last-chance flag.
            if (eventData.oldData?.id != eventData.newData?.id)
            {
                overlay.Close();
                return;
            }

            overlay.Initialize(game, gameView, eventData.newData, overlay.IsLastChance);
        }
        public static void OnModelEventLiveEventPurchased(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, ModelEventLiveEventPurchasedData eventData)
        {
            // The purchase event carries the updated season, which replaces the overlay's copy
            // before the views refresh.
            overlay.SeasonData = eventData.seasonData;
            Refresh(game, gameView, overlay);
        }

        public static void OnModelEventLiveEventTokenUpdated(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay, ModelEventLiveEventTokenUpdatedData eventData)
        {
            // Token changes carry no season, so the current one is read from the live-event
            // manager.
            overlay.SeasonData = game.liveEventManager.liveEventSeasonData;
            Refresh(game, gameView, overlay);
        }

        public static void OnTooltipButtonClick(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay)
        {
            Debug.Log($"[{nameof(LiveEventPrideOverlayController)}].{nameof(OnTooltipButtonClick)}");

            // The tooltip anchors to the tooltip button and loads its prefab from an asset bundle.
            gameView.GetSubView<TooltipSubView>().OpenTooltip(
                overlay.tooltipButton.transform,
                I2.Loc.ScriptLocalization.LiveEvent_Pride.TooltipTitle,
                I2.Loc.ScriptLocalization.LiveEvent_Pride.TooltipDesc,
                true,
                new SkyAssetPrefab(AssetLoadType.ASSET_BUNDLE, new string[] { "liveevent/pride/prefabs", "UITooltip_PrideStore" }));
        }

        // ---------------------------------------------------
        //   Utility
        // ---------------------------------------------------
        public static void OnCloseButtonClick(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay)
        {
            Debug.Log($"[{nameof(LiveEventPrideOverlayController)}].{nameof(OnCloseButtonClick)}");

            // Only a last-chance overlay checks whether anything is still buyable before closing;
            // otherwise it closes at once.
            if (overlay.IsLastChance)
            {
                bool isHaveAffordOption = false;

                // title special event store have item affordable
                foreach (SkySpecialOfferRow offerRow in overlay.SeasonData.eventStore.offerRows)
                {
                    foreach (SkySpecialOffer offer in offerRow.offers)
                    {
                        // The store check uses the main cost only and ignores purchase limits.
                        if (game.IsHaveEnough(offer.cost))
                        {
                            isHaveAffordOption = true;
                            break;
                        }
                    }

                    if (isHaveAffordOption)
                    {
                        break;
                    }
                }

                // event offers have available item
                if (isHaveAffordOption == false)
                {
                    foreach (SkySpecialOfferRow offerRow in overlay.SeasonData.eventOfferSet.offerRows)
                    {
                        foreach (SkySpecialOffer offer in offerRow.offers)
                        {
                            // An offer counts only while boughtCount is below maxPurchaseCount;
                            // this check does not look at cost.
                            if (offer.boughtCount < offer.maxPurchaseCount)
                            {
                                isHaveAffordOption = true;
                                break;
                            }
                        }

                        if (isHaveAffordOption)
                        {
                            break;
                        }
                    }
                }

                if (isHaveAffordOption)
                {
                    // When something is still available, a warning dialog opens, and the overlay
                    // is closed here only from the dialog's rejected event.
                    UIOverlayDialog warningDialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<UIOverlayDialog>(
                        overlay.lastChanceWarningPrefab);

                    warningDialog.dialog.onDialogRejected.AddListener((UIDialog dialog) =>
                    {
                        overlay.Close();
                    });

                    warningDialog.Open();
                }
                else
                {
                    overlay.Close();
                }
            }
            else
            {
                overlay.Close();
            }
        }

        // ---------------------------------------------------
        //   Private
        // ---------------------------------------------------
        private static void Refresh(CoreGame game, CoreGameView gameView, LiveEventPrideOverlay overlay)
        {
            // The existing views are updated in place instead of being re-initialized. Like
            // OnInitialize, this covers only the first offer row and as many offers as there are
            // views.
            overlay.storeScroller.Refresh(overlay.SeasonData);

            SkySpecialOfferRow offerRow = overlay.SeasonData.eventOfferSet.offerRows[0];
            for (int i = 0; i < offerRow.offers.Length; i++)
            {
                if (i < overlay.offerViews.Length)
                {
                    overlay.offerViews[i].Refresh(game, gameView, offerRow.offers[i]);
                }
            }
        }

        private static void UpdateTimer(LiveEventPrideOverlay overlay)
        {
            if (overlay.SeasonData == null)
            {
                return;
            }

            // In last-chance mode the countdown is replaced by the last-chance text, and the end
            // time is not checked.
            if (overlay.IsLastChance)
            {
                overlay.uiTimer.gameObject.SetActive(false);
                overlay.lastChanceText.SetActive(true);
                return;
            }

            // Reset UI
            overlay.uiTimer.gameObject.SetActive(true);
            overlay.lastChanceText.SetActive(false);

            // (1) ui timer
            long diffInSeconds = overlay.SeasonData.endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (diffInSeconds < 0)
            {
                overlay.Close();
                return;
            }

            overlay.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(diffInSeconds));
        }
    }
}
