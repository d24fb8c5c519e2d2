/*
 * Drives a popup overlay that shows one sky special offer. OpenOverlay finds the popup controller
 * registered for the offer set's id, creates the overlay from that controller's prefab, then
 * initializes and opens it. OnInitialize hands the first offer of the first row to the overlay's
 * offer view. Each update closes the overlay once the set's end time has passed, unless it is a
 * last-chance popup. Purchase requests go to the game view as general store purchase events, and a
 * completed purchase of the shown offer closes the popup.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static partial class SkyOfferPopupOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SkyOfferPopupOverlay overlay, SkySpecialOfferSet offerSet, bool isLastChance)
        {
            // Only the first offer of the first row is shown, so the set needs at least one row
            // holding at least one offer.
            var offer = offerSet.offerRows[0].offers[0];
            overlay.offerView.Initialize(game, gameView, offerSet, offer, isLastChance);
        }

        public static void OnUpdate(CoreGame game, CoreGameView gameView, SkyOfferPopupOverlay overlay, float deltaTime)
        {
            if (overlay.OfferSet == null)
                return;

            // Last-chance popups stay open past the set's end time; any other popup closes on the
            // first update after it.
            if (!overlay.IsLastChance && overlay.OfferSet.end < ServerTimeSubManager.serverTimeNow)
            {
                overlay.Close();
            }
        }

        public static void OnOfferPurchaseRequested(CoreGame game, CoreGameView gameView, SkyOfferPopupOverlay overlay, string offerId)
        {
            gameView.OnViewEventGeneralStorePurchaseRequested(EventDataPool.instance.GetViewEventGeneralStorePurchaseRequestedData(offerId));
        }

        public static void OnModelEventGeneralStorePurchaseDone(CoreGame game, CoreGameView gameView, SkyOfferPopupOverlay overlay, ModelEventGeneralStorePurchaseDoneData eventData)
        {
            var offer = overlay.OfferSet?.offerRows[0].offers[0];
            // The shown offer is found the same way as in OnInitialize, and completed purchases of
            // any other offer leave the popup open.
            if (eventData.offerId == offer?.id)
            {
                overlay.Close();
            }
        }
        
        public static SkyOfferPopupOverlay OpenOverlay(CoreGame game, CoreGameView gameView, SkySpecialOfferSet offerSet, bool isLastChance)
        {
            // When the set has no controller, or its controller is not a SkyOfferPopupController,
            // nothing is created and null is returned.
            var controller = SkyOfferController.GetControllerByOfferId(offerSet.id) as SkyOfferPopupController;
            if (controller != null)
            {
                var popupPrefab  = controller.GetPopupOverlayPrefab();
                var overlay = UIOverlayController.instance.CreateOverlay<SkyOfferPopupOverlay>(popupPrefab, null);
                overlay.Initialize(game, gameView, offerSet, isLastChance);
                overlay.Open();
                return overlay;
            }

            return null;
        }
    }
}
