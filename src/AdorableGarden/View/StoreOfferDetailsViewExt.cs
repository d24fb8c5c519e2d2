/*
 * Fills a store offer detail view: offer info, a purchase button priced with the offer's cost and
 * alternative cost, and one chest-info entry for each item the offer gives. Entries come from a
 * pool when one exists, otherwise from fixed anchors. Each entry's animation is staggered by its
 * position. A purchase click asks the store utility to buy the offer, and a purchase event for the
 * same offer id closes the view.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public static class StoreOfferDetailsViewExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreOfferDetailsView detailsView)
        {
            // Nothing is shown for a missing offer; the view keeps whatever it displayed before.
            if (detailsView.Offer == null)
            {
                return;
            }

            detailsView.offerInfo?.Initialize(game, gameView, detailsView.Offer);
            detailsView.purchaseButton.Initialize(game, gameView, detailsView.Offer.cost, detailsView.Offer.altCost);

            // Pooled entries from an earlier fill are released first, so refilling does not stack
            // duplicates.
            detailsView.itemPool?.ReleaseAll();
            for (int i = 0; i < detailsView.Offer.buy.Length; ++i)
            {
                LootChest lootChest = detailsView.Offer.buy[i];
                UIChestInfo itemInfo = null;
                if (detailsView.itemPool != null)
                {
                    itemInfo = detailsView.itemPool.Get<UIChestInfo>();
                }
                else if (detailsView.anchorItems != null && i < detailsView.anchorItems.Length)
                {
                    itemInfo = detailsView.anchorItems[i]?.AddOrGetChild<UIChestInfo>();
                }

                if (itemInfo != null)
                {
                    itemInfo.Initialize(game, gameView, lootChest);

                    var animSimple = itemInfo.GetComponent<AnimSimple>();
                    if (animSimple != null)
                    {
                        // Staggers entry animations: the first starts at 0.3 s, the second at 0.45
                        // s, the third at 0.6 s.
                        animSimple.delay = 0.15f * i + 0.3f;
                    }
                }
            }
        }

        public static void OnPurchaseButtonClick(BaseGame game, BaseGameView gameView, StoreOfferDetailsView detailsView)
        {
            ViewStoreUtil.RequestOfferPurchase(game, gameView, detailsView.Offer?.id);
        }

        public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, StoreOfferDetailsView detailsView, ModelEventSkyStorePurchasedData eventData)
        {
            // Only a purchase of this view's own offer closes it; purchases of other offers are
            // ignored.
            if (eventData.offerId == detailsView.Offer?.id)
            {
                detailsView.RequestClose();
            }
        }
    }
}
