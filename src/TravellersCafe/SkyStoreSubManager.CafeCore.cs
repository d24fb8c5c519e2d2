using UnityEngine.Purchasing;

namespace Miraren.TravellersCafe
{
    public partial class SkyStoreSubManager
    {
        /// <summary>
        /// The product's price as the store shows it, or null when the store has none for it (not fetched, or not
        /// sold in the player's region).
        /// </summary>
        public AdorableGarden.SkyStoreProductPricing GetProductPricing(string productId)
        {
            string price = StoreController.GetLocalizedPriceString(productId);
            return price == null ? null : new AdorableGarden.SkyStoreProductPricing { productId = productId, formattedPrice = price };
        }
    }
}
