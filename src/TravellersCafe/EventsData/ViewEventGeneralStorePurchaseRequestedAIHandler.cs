/*
 * Handles a general store purchase request, either directly or after the player watches an ad. The
 * offer id must resolve to a store offer; otherwise an error is logged and nothing is bought.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using Miraren.Ads;
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.View;
    using Miraren.UI.MetaUI;
    using UnityEngine;
    using SkyDebug = global::SkyDebug;

    public class ViewEventGeneralStorePurchaseRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            ViewEventGeneralStorePurchaseRequestedData eventData =
                (ViewEventGeneralStorePurchaseRequestedData)myEventData;

            SkyDebug.Log($"[StorePurchaseRequested]: {eventData.offerId}, WatchAd: {eventData.isWatchAd}");

            // Check if offer exists first
            if (context.game.GetStoreOfferById(eventData.offerId) == null)
            {
                SkyDebug.LogError($"[StorePurchaseRequested] Offer not found: {eventData.offerId}");
                return;
            }

            GeneralStoreSubController storeController = context.ai.GetSubController<GeneralStoreSubController>();
            if (eventData.isWatchAd)
            {
                // The purchase only runs when the ad succeeds, but the buy-with-ads dialog is
                // closed in both cases, so the player isn't left on it after a failed ad.
                context.ai.WatchAd("Store_FreeGems", SkyAdsCategory.Extra_FreeGems, (success) =>
                {
                    if (success)
                    {
                        storeController.Purchase(eventData.offerId, isWatchAd: true);
                    }

                    // Always close the dialog
                    StoreBuyWithAdsDialog storeBuyWithAdsDialog = UIOverlayController.instance.GetOpenedOverlay<StoreBuyWithAdsDialog>();
                    // The null-conditional compare treats a missing dialog the same as a closed
                    // one; Close is called on neither.
                    if (storeBuyWithAdsDialog?.isOpen == true)
                    {
                        storeBuyWithAdsDialog.Close();
                    }
                });
            }
            else
            {
                storeController.Purchase(eventData.offerId, isWatchAd: false);
            }
        }
    }
}
