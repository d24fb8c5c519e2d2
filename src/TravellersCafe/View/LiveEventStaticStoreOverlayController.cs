/*
 * Drives the static-store version of the live-event overlay, a scrolling list of event-store items
 * shown next to the shared offer-set panel. Setup and refresh run the store scroller alongside
 * LiveEventOverlayController; the base goes last in OnInitialize and first in Refresh. Store item
 * clicks look up the offer in the event store and send a store purchase event. All other handlers
 * forward straight to the shared controller.
 */
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventStaticStoreOverlayController
    {

        #region --- Event Handling ---

        public static void OnInitialize(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            TravellersCafe.Template.LiveEventSeasonData seasonData,
            bool isLastChance)
        {
            // Returns before the scroller is touched, so a missing season never reaches either the
            // scroller or the shared setup.
            if (seasonData == null)
            {
                SkyDebug.LogError($"[{nameof(LiveEventStaticStoreOverlayController)}].{nameof(OnInitialize)}: Null season data");
                overlay.Close();
                return;
            }

            // The scroller gets the seasonData parameter directly; the shared setup that follows
            // reads the overlay's SeasonData.
            overlay.storeScroller.Initialize(game, gameView, true, seasonData);

            LiveEventOverlayController.OnInitialize(game, gameView, overlay, seasonData, isLastChance);
        }

        public static void Refresh(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay)
        {
            // The offer-set views are refreshed first, then the store list is rebuilt from the
            // overlay's current SeasonData, which model events replace before they call refresh.
            LiveEventOverlayController.Refresh(game, gameView, overlay);
            overlay.storeScroller.Refresh(overlay.SeasonData);
        }

        public static void OnUpdateFourFPS(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            float deltaTime)
        {
            LiveEventOverlayController.OnUpdateFourFPS(game, gameView, overlay, deltaTime);
        }

        public static void OnOfferSelected(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            string offerId)
        {
            LiveEventOverlayController.OnOfferSelected(game, gameView, overlay, offerId);
        }

        /// <summary>
        /// Purchases a store item, as opposed to an offer-set offer. The id is looked up in
        /// eventStore, and a store purchase view event is sent with the ad choice and the
        /// last-chance flag.
        /// </summary>
        public static void OnStoreItemSelected(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            string itemOfferId)
        {
            SkyDebug.LogWarning($"[{nameof(LiveEventStaticStoreOverlayController)}].OnStoreItemClicked: {itemOfferId}");
            SkySpecialOffer offer = overlay.SeasonData.eventStore.FindOfferById(itemOfferId);
            // The two trailing flags are the reverse of the shared offer-set purchase, which
            // passes false, true.
            StoreUtil.RequestOfferPurchase(
                game,
                gameView,
                offer,
                (isWatchAd) =>
                {
                    gameView.OnViewEventLiveEventStorePurchase(
                        EventDataPool.instance.GetViewEventLiveEventStorePurchaseData(itemOfferId, isWatchAd, overlay.IsLastChance));
                },
                true,
                false);
        }

        public static void OnModelEventLiveEventUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            ModelEventLiveEventUpdatedData eventData)
        {
            LiveEventOverlayController.OnModelEventLiveEventUpdated(game, gameView, overlay, eventData);
        }

        public static void OnModelEventLiveEventPurchased(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            ModelEventLiveEventPurchasedData eventData)
        {
            // A store purchase needs no extra handling here: the shared handler stores the new
            // season data and refreshes the overlay.
            LiveEventOverlayController.OnModelEventLiveEventPurchased(game, gameView, overlay, eventData);
        }

        public static void OnModelEventLiveEventTokenUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay,
            ModelEventLiveEventTokenUpdatedData eventData)
        {
            LiveEventOverlayController.OnModelEventLiveEventTokenUpdated(game, gameView, overlay, eventData);
        }

        public static void OnTooltipButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay)
        {
            LiveEventOverlayController.OnTooltipButtonClick(game, gameView, overlay);
        }

        public static void OnCloseButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventStaticStoreOverlay overlay)
        {
            LiveEventOverlayController.OnCloseButtonClick(game, gameView, overlay);
        }

        #endregion
    }
}
