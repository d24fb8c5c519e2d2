using System.Collections.Generic;
using LootData;
using Miraren.BundleVersion;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Buys the store's offers. A real-money offer goes through the app store (SkyStoreSubManager); what it confirmed
    /// is granted by the offer's controller, or here for a shelf's offer. Any other offer is paid from the player's
    /// resources (nothing for a free offer or one taken for an ad) and granted here. Either way
    /// ModelEventGeneralStorePurchaseDone tells how it went.
    /// </summary>
    public class GeneralStoreSubController : CoreGameAISubController
    {
        public void Purchase(string offerId, bool isWatchAd)
        {
            SkySpecialOffer offer = context.game.GetStoreOfferById(offerId);
            if (offer == null)
            {
                SkyDebug.LogError("[GeneralStoreSubController].Purchase offer not found: " + offerId);
                OnPurchaseDone(offerId, new GeneralStorePurchaseResult { error = "OFFER_NOT_FOUND" });
                return;
            }

            if (!isWatchAd && (offer.cost.specType == SpecType.IAP || offer.cost.specType == SpecType.REAL_MONEY))
            {
                PurchaseWithStore(offer);
                return;
            }

            // A sold-out offer (or one still waiting out its cooldown) is not ready yet.
            if (offer.maxPurchaseCount > 0 && context.game.generalStoreManager.GetPurchaseCount(offer.id, offer.cdSec) >= offer.maxPurchaseCount)
            {
                OnPurchaseDone(offerId, new GeneralStorePurchaseResult { error = "OFFER_NOT_READY" });
                return;
            }

            if (!isWatchAd && offer.cost.specType != SpecType.FREEBIE)
            {
                if (!context.game.IsHaveEnough(offer.cost))
                {
                    OnPurchaseDone(offerId, new GeneralStorePurchaseResult { error = "NOT_ENOUGH_RESOURCES" });
                    return;
                }
                context.game.ModifyResourceCount(offer.cost.specType, -offer.cost.dropCount.RoundToLong(), null, null, true, "Store");
            }

            Chest[] rewards = isWatchAd && offer.buyWithAds != null ? offer.buyWithAds : offer.buy ?? new Chest[0];
            foreach (Chest reward in rewards)
            {
                context.game.GrantLoot(reward, null, null, true, "Store");
            }
            context.game.generalStoreManager.AddPurchaseCount(offer.id, 1, offer.cdSec);

            OnPurchaseDone(offerId, new GeneralStorePurchaseResult
            {
                rewards = rewards,
                postResourceManager = context.game.resourceManager,
                postGeneralStoreManager = context.game.generalStoreManager
            });
        }

        /// <summary>
        /// Each platform sells the offer under its own product id: prop2 on Android, prop3 in China builds, prop1
        /// elsewhere. The store's answer brings the player's resources and store state after the purchase.
        /// </summary>
        void PurchaseWithStore(SkySpecialOffer offer)
        {
            string productId;
            if (Application.platform == RuntimePlatform.Android)
            {
                productId = offer.cost.prop2;
            }
            else if (BundleVersionSubManager.IsChinaBuild())
            {
                productId = offer.cost.prop3;
            }
            else
            {
                productId = offer.cost.prop1;
            }

            MetaManager.instance.GetSubManager<SkyStoreSubManager>().Purchase(productId, result =>
            {
                if (string.IsNullOrEmpty(result.error))
                {
                    context.game.CopyFromResourceManager(result.postResourceManager, "IAP_PURCHASE");
                    context.game.CopyFromGeneralStoreManager(result.postGeneralStoreManager);
                }
                List<Chest> rewards = context.ai.OnServerPurchaseComplete(false);
                // A store shelf's offer has no offer controller to grant its product, so a confirmed one is granted here.
                if (context.game.generalStoreManager.confirmedProductIds.Remove(productId))
                {
                    foreach (Chest reward in offer.buy)
                    {
                        context.game.GrantLoot(reward, null, null, true, "Store");
                        rewards.Add(reward);
                    }
                }
                result.rewards = rewards.ToArray();
                OnPurchaseDone(offer.id, result);
            });
        }

        void OnPurchaseDone(string offerId, GeneralStorePurchaseResult result)
        {
            context.game.ModelEventGeneralStorePurchaseDone?.Invoke(EventDataPool.instance.GetModelEventGeneralStorePurchaseDoneData(offerId, result));
        }
    }
}
