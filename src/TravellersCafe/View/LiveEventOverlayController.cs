/*
 * Holds the shared behaviour for every live-event overlay; the gacha and static-store controllers
 * forward to it. Setup fills the event and guest timers and binds one offer view to each offer in
 * the first row of eventOfferSet. The periodic update repeats the timer work only. Model events
 * replace the overlay's SeasonData and refresh it, or rebuild or close it when the event changes.
 * Closing in last-chance mode first looks for offers that are still available and may ask for
 * confirmation. Every path after the null check in OnInitialize reads overlay.SeasonData and
 * overlay.IsLastChance.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using System;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventOverlayController
    {

        #region --- Event Handling ---

        public static void OnInitialize(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            TravellersCafe.Template.LiveEventSeasonData seasonData,
            bool isLastChance)
        {
            // A missing season leaves nothing to show, so the overlay closes itself instead of
            // showing empty panels.
            if (seasonData == null)
            {
                SkyDebug.LogError($"[{nameof(LiveEventOverlayController)}].{nameof(OnInitialize)}: Null season data");
                overlay.Close();
                return;
            }

            UpdateEventTimer(overlay);
            UpdateGuestTimer(game, gameView, overlay);

            // Only the first row of the offer set is bound to views; offers in any other rows are
            // not shown here.
            SkySpecialOfferRow offerRow = overlay.SeasonData.eventOfferSet.offerRows[0];
            for (int i = 0; i < offerRow.offers.Length; ++i)
            {
                // When there are more offers than views, the loop logs an error and stops. Views
                // before that point stay initialized, so with 4 offers and 3 views the first 3 are
                // bound and the 4th is dropped.
                if (i >= overlay.offerViews.Length)
                {
                    SkyDebug.LogError($"[{nameof(LiveEventOverlayController)}].{nameof(OnInitialize)}: Not enough UI views for offers");
                    return;
                }

                SkySpecialOfferView singleView = overlay.offerViews[i];
                singleView.Initialize(game, gameView, overlay.SeasonData.eventOfferSet, offerRow.offers[i]);

                // Removing the handler before adding it keeps a single subscription. Without this,
                // each re-initialization, for example from a live-event update, would add another
                // handler and fire the purchase more than once.
                singleView.onOfferSelected -= overlay.OnOfferSelected;
                singleView.onOfferSelected += overlay.OnOfferSelected;
            }
        }

        /// <summary>
        /// Only the timers change over time, so the periodic tick updates them and does not touch
        /// the offer views.
        /// </summary>
        public static void OnUpdateFourFPS(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            float deltaTime)
        {
            UpdateEventTimer(overlay);
            UpdateGuestTimer(game, gameView, overlay);
        }

        public static void OnOfferSelected(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            string offerId)
        {
            SkyDebug.Log($"[{nameof(LiveEventOverlayController)}].{nameof(OnOfferSelected)}: {offerId}");
            // The offer is looked up in eventOfferSet; ids from the event store are handled by the
            // gacha and static-store paths instead.
            SkySpecialOffer offer = overlay.SeasonData.eventOfferSet.FindOfferById(offerId);
            StoreUtil.RequestOfferPurchase(
                game,
                gameView,
                offer,
                (isWatchAd) =>
                {
                    // Runs only when the purchase request goes ahead. It passes along the player's
                    // choice of paying by ad and keeps the last-chance flag with the purchase.
                    gameView.OnViewEventLiveEventOfferPurchase(
                        EventDataPool.instance.GetViewEventLiveEventOfferPurchaseData(
                            offerId,
                            isWatchAd,
                            true,
                            overlay.IsLastChance));
                },
                false,
                true);
        }

        public static void OnModelEventLiveEventUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            ModelEventLiveEventUpdatedData eventData)
        {
            // close this if the new data is not of the same event
            if (eventData.oldData?.id != eventData.newData?.id)
            {
                overlay.Close();
                return;
            }

            // The same event with new data rebuilds the whole overlay and keeps the current
            // last-chance mode.
            overlay.Initialize(game, gameView, eventData.newData, overlay.IsLastChance);
        }

        public static void OnModelEventLiveEventPurchased(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            ModelEventLiveEventPurchasedData eventData)
        {
            overlay.SeasonData = eventData.seasonData;
            overlay.Refresh();
        }

        public static void OnModelEventLiveEventTokenUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay,
            ModelEventLiveEventTokenUpdatedData eventData)
        {
            // Token events carry no season, so the current season is taken from the game's
            // live-event manager.
            overlay.SeasonData = game.liveEventManager.liveEventSeasonData;
            overlay.Refresh();
        }

        public static void OnTooltipButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay)
        {
            SkyDebug.Log($"[{nameof(LiveEventOverlayController)}].{nameof(OnTooltipButtonClick)}");
            gameView.GetSubView<TooltipSubView>().OpenTooltip(overlay.tooltipButton.transform, overlay.tooltipPrefab, true);
        }

        public static void OnCloseButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay)
        {
            SkyDebug.Log($"[{nameof(LiveEventOverlayController)}].{nameof(OnCloseButtonClick)}");

            // Outside last-chance mode the overlay always closes at once; only last chance checks
            // for remaining offers.
            if (overlay.IsLastChance)
            {
                // check for purchasable offers
                bool hasAvailableOffer = false;

                // Event-store offers count as available only when the player can afford them now;
                // the first hit breaks the inner loop, and the flag then breaks the outer loop.
                foreach (SkySpecialOfferRow row in overlay.SeasonData.eventStore.offerRows)
                {
                    foreach (SkySpecialOffer offer in row.offers)
                    {
                        if (game.IsHaveEnough(offer.cost))
                        {
                            hasAvailableOffer = true;
                            break;
                        }
                    }

                    if (hasAvailableOffer) break;
                }

                // if not found in eventStore, check eventOfferSet too
                if (!hasAvailableOffer)
                {
                    // Offer-set offers are judged differently: they count while they are not sold
                    // out, whatever they cost. For example, boughtCount 1 with maxPurchaseCount 3
                    // counts, and 3 of 3 does not.
                    foreach (SkySpecialOfferRow row in overlay.SeasonData.eventOfferSet.offerRows)
                    {
                        foreach (SkySpecialOffer offer in row.offers)
                        {
                            if (offer.boughtCount < offer.maxPurchaseCount)
                            {
                                hasAvailableOffer = true;
                                break;
                            }
                        }

                        if (hasAvailableOffer) break;
                    }
                }

                if (hasAvailableOffer)
                {
                    // show warning dialog
                    UIOverlayDialog warningDialog = MonoBehaviourSingleton<UIOverlayController>.instance
                        .CreateOverlay<UIOverlayDialog>(overlay.lastChanceWarningPrefab, null, true);
                    // The overlay closes only when the warning is rejected; any other way of
                    // leaving the dialog keeps the overlay open so the player can still buy.
                    warningDialog.dialog.onDialogRejected.AddListener((dialog) =>
                    {
                        overlay.Close();
                    });
                    warningDialog.Open();
                }
                else
                {
                    // no available offers to purchase, close the overlay
                    overlay.Close();
                }
            }
            else
            {
                // close overlay directly
                overlay.Close();
            }
        }

        /// <summary>
        /// Refreshes the views bound by OnInitialize with the current first-row offers. Offers
        /// without a matching view are skipped without a log here.
        /// </summary>
        public static void Refresh(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay)
        {
            SkySpecialOfferRow offerRow = overlay.SeasonData.eventOfferSet.offerRows[0];
            for (int i = 0; i < offerRow.offers.Length; ++i)
            {
                if (i < overlay.offerViews.Length)
                {
                    SkySpecialOfferView singleView = overlay.offerViews[i];
                    singleView.Refresh(game, gameView, offerRow.offers[i]);
                }
            }
        }

        #endregion

        #region --- Private Functions ---

        /// <summary>
        /// Switches between the countdown and the last-chance label, and closes the overlay once
        /// the season end time has passed.
        /// </summary>
        private static void UpdateEventTimer(LiveEventOverlay overlay)
        {
            if (overlay.SeasonData == null)
            {
                return;
            }

            // there is no eventEndAt in the last chance, it depends on opening overlay datetime
            // that we calculated when it's activated
            if (overlay.IsLastChance)
            {
                // In last chance the end time depends on when the overlay was opened, so the
                // countdown is hidden and a fixed label is shown.
                overlay.uiTimer.gameObject.SetActive(false);
                overlay.lastChanceText.SetActive(true);
            }
            else
            {
                overlay.uiTimer.gameObject.SetActive(true);
                overlay.lastChanceText.SetActive(false);

                long appLiveEventEndAt = overlay.SeasonData.endAt;
                // Both values are Unix seconds. For example, endAt 1,000,090 at server time
                // 1,000,000 leaves 90 seconds, shown as 1:30.
                long eventSecondsRemaining = appLiveEventEndAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                // Only a negative value closes the overlay; exactly 0 seconds still shows a zero
                // countdown for one more tick.
                if (eventSecondsRemaining < 0)
                {
                    // we finished the event
                    overlay.Close();
                    return;
                }
                overlay.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(eventSecondsRemaining));
            }
        }

        /// <summary>
        /// Shows when the event's special guest will arrive, in one of three states: visiting now,
        /// arriving soon, or a countdown. The state sets the panel colours.
        /// </summary>
        private static void UpdateGuestTimer(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventOverlay overlay)
        {
            // disable guest timer when the event is not active
            if (!overlay.SeasonData.IsActive())
            {
                // An inactive season hides the guest panel and stops here, before any controller
                // lookup.
                overlay.guestTimerPanel.SetActive(false);
                return;
            }

            // The controller is the one registered for this event type; only its special-unit id
            // and next show time are used here.
            SkyLiveEventController controller = SkyLiveEventController.GetControllerByEventType(overlay.SeasonData.eventType);

            // disable guest timer for the event that have no special unit
            string templateId = controller.GetEventSpecialUnitId();
            // Events without a special unit hide the guest panel completely.
            if (string.IsNullOrEmpty(templateId))
            {
                overlay.guestTimerPanel.SetActive(false);
                return;
            }
            overlay.guestTimerPanel.SetActive(true);

            // first initialize guest so that we do not use stale data
            overlay.guestUnitInfo.Initialize(game, gameView, templateId);

            // unit is already here then dont wait
            if (game.GetUnitByTemplateId(templateId) != null)
            {
                // A unit with this template id is already in the game, so the panel says the guest
                // is visiting and the countdown is hidden.
                overlay.guestReadyPanel.SetActive(true);
                overlay.guestReadyText.SetText(I2.Loc.ScriptLocalization.LiveEvent_Shared.GuestVisiting);
                overlay.guestTimer.gameObject.SetActive(false);
            }
            else
            {
                // just update the timer, we are likely waiting for the server to deliver the unit
                DateTimeOffset specialUnitNextShowAt = DateTimeOffset.FromUnixTimeSeconds(controller.GetEventSpecialUnitNextShowAt(game));
                // The show time has been reached but the unit is not here yet, so "visit soon" is
                // shown instead of a zero or negative countdown.
                if (specialUnitNextShowAt <= ServerTimeSubManager.serverTimeNow)
                {
                    overlay.guestReadyPanel.SetActive(true);
                    overlay.guestReadyText.SetText(I2.Loc.ScriptLocalization.LiveEvent_Shared.GuestVisitSoon);
                    overlay.guestTimer.gameObject.SetActive(false);
                }
                else
                {
                    overlay.guestReadyPanel.SetActive(false);
                    overlay.guestTimer.gameObject.SetActive(true);
                    // For example, a show time 125 seconds in the future gives a countdown of
                    // 2:05.
                    TimeSpan eventSecondsRemaining = specialUnitNextShowAt - ServerTimeSubManager.serverTimeNow;
                    overlay.guestTimer.SetTimeSpan(eventSecondsRemaining);
                }
            }

            // The colours follow guestReadyPanel's active state, set just above, so both the
            // "visiting" and "soon" states use the ready colours.
            if (overlay.guestReadyPanel.activeSelf == true)
            {
                overlay.guestTimerBg.color = overlay.bgColorReady;
                overlay.guestTimerBorder.color = overlay.borderColorReady;
            }
            else
            {
                overlay.guestTimerBg.color = overlay.bgColorNotReady;
                overlay.guestTimerBorder.color = overlay.borderColorNotReady;
            }
        }

        #endregion
    }
}
