using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using UnityEngine.Purchasing;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe's link to the app store: asks the store for a product and answers with the purchase result.
    /// </summary>
    public partial class SkyStoreSubManager : MetaSubManager
    {
        /// <summary>
        /// The player's game: a confirmed order comes back with its resources and store state, the product added to
        /// the store's confirmed products (granted by whoever offered it).
        /// </summary>
        public CoreGame Game { get; set; }

        protected override void OnInit()
        {
            SkyDebug.Log("[SkyStoreSubManager].OnInit");
        }

        /// <summary>
        /// Buys the product. onDone gets a result whose error is empty once the store took the order and it was
        /// confirmed (and logged); the player's resources and store (the product among the confirmed ones) then come
        /// with it.
        /// </summary>
        public void Purchase(string productId, Action<GeneralStorePurchaseResult> onDone)
        {
            SkyDebug.Log("[SkyStoreSubManager].Purchase " + productId);
            StoreController.InitiatePurchase(productId,
                pendingOrder =>
                {
                    if (Game == null)
                    {
                        SkyDebug.LogWarning("[SkyStoreSubManager].Purchase no game to confirm " + productId + " for");
                        onDone?.Invoke(new GeneralStorePurchaseResult { error = "ServerUnavailable" });
                        return;
                    }
                    Product product = pendingOrder.CartOrdered.Items()[0].Product;
                    // Unconverted (non-USD) prices add no USD value.
                    double usdValue = product.metadata.isoCurrencyCode == "USD" ? (double)product.metadata.localizedPrice : 0;
                    MetaManager.instance.GetSubManager<SkyAnalytics>().LogPurchase(productId, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.transactionID, product.receipt, usdValue);
                    onDone?.Invoke(ConfirmOrder(productId));
                },
                (failedProductId, reason) =>
                {
                    SkyDebug.Log("[SkyStoreSubManager].Purchase failed " + failedProductId + ": " + reason);
                    onDone?.Invoke(new GeneralStorePurchaseResult { error = reason });
                });
        }

        /// <summary>
        /// The confirmation of an order the store took: copies of the player's resources and store state, with the
        /// product confirmed.
        /// </summary>
        GeneralStorePurchaseResult ConfirmOrder(string productId)
        {
            ResourceManager postResourceManager = new ResourceManager();
            foreach (KeyValuePair<SpecType, ResourceManager.Resource> pair in Game.resourceManager.resources)
            {
                postResourceManager.SetResourceCount(pair.Key, pair.Value.count);
            }
            GeneralStoreManager postGeneralStoreManager = new GeneralStoreManager();
            foreach (KeyValuePair<string, GeneralStoreManager.PurchaseCD> pair in Game.generalStoreManager.purchaseCD)
            {
                postGeneralStoreManager.purchaseCD.Add(pair.Key, pair.Value);
            }
            postGeneralStoreManager.confirmedProductIds.AddRange(Game.generalStoreManager.confirmedProductIds);
            postGeneralStoreManager.confirmedProductIds.Add(productId);
            return new GeneralStorePurchaseResult
            {
                postResourceManager = postResourceManager,
                postGeneralStoreManager = postGeneralStoreManager,
            };
        }
    }
}
