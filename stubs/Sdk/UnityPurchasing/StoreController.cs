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
                onPending?.Invoke(new PendingOrder(new Cart(new CartItem(new Product(new ProductDefinition(productId))))));
                return;
            }
            onFailed?.Invoke(productId, "PaymentDeclined");
        }
    }
}
