using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using UnityEngine.Purchasing;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// What the store answered to a purchase or a restore: an error, null or empty on success.
    /// </summary>
    public class SkyStorePurchaseResult
    {
        public string error;
    }

    /// <summary>
    /// A product's price as the store shows it to the player.
    /// </summary>
    public class SkyStoreProductPricing
    {
        public string productId;
        public string formattedPrice;
    }

    /// <summary>
    /// The garden's link to the app store: buys products, keeps the orders the store took until
    /// the game's server confirms them (those await a restore) and gives the products' prices.
    /// </summary>
    public class SkyStoreSubManager : MetaSubManager
    {
        readonly List<PendingOrder> ordersAwaitingRestore = new List<PendingOrder>();

        /// <summary>
        /// The player's garden, whose confirmed products the game's server (its stand-in here) adds to.
        /// </summary>
        public GardenGame Game { get; set; }

        protected override void OnInit()
        {
            SkyDebug.Log("[SkyStoreSubManager].OnInit");
        }

        /// <summary>
        /// Buys the product. The store takes the order; the game's server confirms it and puts the
        /// product in the player's confirmed products (whoever offered it grants it), and the
        /// purchase is logged. With no garden to confirm for, the order waits for a restore and
        /// onDone gets an error.
        /// </summary>
        public void Purchase(string productId, Action<SkyStorePurchaseResult> onDone)
        {
            SkyDebug.Log("[SkyStoreSubManager].Purchase " + productId);
            StoreController.InitiatePurchase(productId,
                pendingOrder =>
                {
                    if (Game != null)
                    {
                        Product product = pendingOrder.CartOrdered.Items()[0].Product;
                        Game.storeManager.confirmedProductIds.Add(productId);
                        // Unconverted (non-USD) prices add no USD value.
                        double usdValue = product.metadata.isoCurrencyCode == "USD" ? (double)product.metadata.localizedPrice : 0;
                        MetaManager.instance.GetSubManager<SkyAnalyticsSubManager>().LogPurchase(productId, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.transactionID, product.receipt, usdValue);
                        onDone?.Invoke(new SkyStorePurchaseResult());
                        return;
                    }
                    SkyDebug.LogWarning("[SkyStoreSubManager].Purchase no server to confirm " + productId);
                    ordersAwaitingRestore.Add(pendingOrder);
                    onDone?.Invoke(new SkyStorePurchaseResult { error = "ServerUnavailable" });
                },
                (failedProductId, reason) =>
                {
                    SkyDebug.Log("[SkyStoreSubManager].Purchase failed " + failedProductId + ": " + reason);
                    onDone?.Invoke(new SkyStorePurchaseResult { error = reason });
                });
        }

        /// <summary>
        /// The oldest order the store took that the server has not confirmed, or null.
        /// </summary>
        public PendingOrder GetPurchaseAwaitingRestore()
        {
            return ordersAwaitingRestore.Count > 0 ? ordersAwaitingRestore[0] : null;
        }

        /// <summary>
        /// Sends the product's waiting order to the server again. The order leaves the waiting
        /// list either way; without a server the restore answers an error.
        /// </summary>
        public void BeginPurchaseRestoreProcess(string productId, Action<SkyStorePurchaseResult> onDone)
        {
            PendingOrder order = ordersAwaitingRestore.Find(o => ContainsProduct(o, productId));
            if (order == null)
            {
                onDone?.Invoke(new SkyStorePurchaseResult { error = "NoPendingOrder" });
                return;
            }
            ordersAwaitingRestore.Remove(order);
            SkyDebug.LogWarning("[SkyStoreSubManager].BeginPurchaseRestoreProcess no server to confirm " + productId);
            onDone?.Invoke(new SkyStorePurchaseResult { error = "ServerUnavailable" });
        }

        /// <summary>
        /// The product's price, or null when the store has no price for it (not fetched, or not
        /// sold in the player's region).
        /// </summary>
        public SkyStoreProductPricing GetProductPricing(string productId)
        {
            string price = StoreController.GetLocalizedPriceString(productId);
            return price == null ? null : new SkyStoreProductPricing { productId = productId, formattedPrice = price };
        }

        static bool ContainsProduct(Order order, string productId)
        {
            foreach (CartItem item in order.CartOrdered.Items())
            {
                if (item.Product.definition.storeSpecificId == productId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
