// Stand-in for Unity IAP's product catalogue (Product.metadata.localizedPriceString): no store is reached, so no product has a price unless a test gives it one.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static partial class StoreController
    {
        /// <summary>
        /// The store's price text of each fetched product, by product id.
        /// </summary>
        public static readonly Dictionary<string, string> localizedPriceStrings = new Dictionary<string, string>();

        /// <summary>
        /// The store's price of each fetched product, by product id, in USD (a product a test gives none costs 0).
        /// </summary>
        public static readonly Dictionary<string, decimal> localizedPrices = new Dictionary<string, decimal>();

        /// <summary>
        /// The product's price text, or null when the store has not fetched the product.
        /// </summary>
        public static string GetLocalizedPriceString(string productId)
        {
            return productId != null && localizedPriceStrings.TryGetValue(productId, out string price) ? price : null;
        }
    }
}
