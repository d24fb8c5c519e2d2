/*
 * Fills the buy-with-ads dialog. It takes one pooled UIChest per item of the normal purchase,
 * placed under buyItemsParent and shown with the offer's cost. It takes one per item of the ads
 * reward, placed under adsItemsParent, whose cost is a watch-ad chest for the general store ad
 * category.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static class StoreBuyWithAdsDialogController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StoreBuyWithAdsDialog dialog, SkySpecialOffer offer)
        {
            if (offer.buy != null)
            {
                foreach (var item in offer.buy)
                {
                    var chestUI = dialog.uiItemPool.Get<UIChest>();
                    chestUI.Initialize(game, gameView, item);
                    // Passing false to SetParent keeps the pooled element's local position,
                    // rotation and scale rather than its world position, so it lays out under the
                    // new parent.
                    chestUI.transform.SetParent(dialog.buyItemsParent, false);
                }
            }
            
            dialog.buyCost.Initialize(game, gameView, offer.cost);
            
            if (offer.buyWithAds != null)
            {
                foreach (var item in offer.buyWithAds)
                {
                    var chestUI = dialog.uiItemPool.Get<UIChest>();
                    chestUI.Initialize(game, gameView, item);
                    chestUI.transform.SetParent(dialog.adsItemsParent, false);
                }
            }
            
            dialog.adsCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.GeneralStore));
        }
    }
}
