// Stand-in for Unity IAP's store controller (IStoreController.InitiatePurchase): no store is reached, so a purchase answers unpaid; only a test's own approval makes one go through.
using System;

namespace UnityEngine.Purchasing
{
    public static partial class StoreController
    {
        /// <summary>
        /// Set by a test only: answers whether the store takes the order for this product id.
        /// </summary>
        public static Func<string, bool> testApprovePurchase;

        public static void InitiatePurchase(string productId, Action<PendingOrder> onPending, Action<string, string> onFailed)
        {
            if (testApprovePurchase != null && testApprovePurchase(productId))
            {
                string transactionId = "GPA." + Guid.NewGuid().ToString("N");
                Product product = new Product(new ProductDefinition(productId)) { transactionID = transactionId };
                product.metadata.localizedPrice = localizedPrices.TryGetValue(productId, out decimal price) ? price : 0m;
                product.metadata.isoCurrencyCode = "USD";
                // A Google Play receipt: its payload holds the purchase's JSON and signature (no signing key here).
                product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    Store = "GooglePlay",
                    TransactionID = transactionId,
                    Payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json = Newtonsoft.Json.JsonConvert.SerializeObject(new { orderId = transactionId, productId }), signature = "" }),
                });
                onPending?.Invoke(new PendingOrder(new Cart(new CartItem(product))));
                return;
            }
            onFailed?.Invoke(productId, "PaymentDeclined");
        }
    }
}
