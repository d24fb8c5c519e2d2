using System;
using Miraren.TravellersCafe.EventsData;
using UnityEngine.Purchasing;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe's link to the app store: asks the store for a product and answers with the purchase result.
    /// </summary>
    public partial class SkyStoreSubManager : MetaSubManager
    {
        protected override void OnInit()
        {
            SkyDebug.Log("[SkyStoreSubManager].OnInit");
        }

        /// <summary>
        /// Buys the product. onDone gets a result whose error is empty once the store took the order and the
        /// game's server confirmed it; the server's copies of the player's resources and store then come with it.
        /// </summary>
        public void Purchase(string productId, Action<GeneralStorePurchaseResult> onDone)
        {
            SkyDebug.Log("[SkyStoreSubManager].Purchase " + productId);
            StoreController.InitiatePurchase(productId,
                pendingOrder =>
                {
                    // The order is confirmed by the game's server, which sends back the player's state; there is
                    // no such server in this layer, so the order stays unconfirmed.
                    SkyDebug.LogWarning("[SkyStoreSubManager].Purchase no server to confirm " + productId);
                    onDone?.Invoke(new GeneralStorePurchaseResult { error = "ServerUnavailable" });
                },
                (failedProductId, reason) =>
                {
                    SkyDebug.Log("[SkyStoreSubManager].Purchase failed " + failedProductId + ": " + reason);
                    onDone?.Invoke(new GeneralStorePurchaseResult { error = reason });
                });
        }
    }
}
