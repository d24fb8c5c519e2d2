/*
 * Forwards the store's work to SkyStoreGardenAISubControllerExt: its start, its per-frame and
 * four-a-second ticks, offer generation, purchases, IAP handling and popup tracking. The
 * controller and its context are passed each time.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The store: offer generation, purchases, IAP and popup offers (SkyStoreGardenAISubControllerExt).
    /// </summary>
    public class SkyStoreGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// A public flag that starts false; no code in this class sets it, so its value comes from
        /// code that receives the controller.
        /// </summary>
        public bool isInit;

        public void OnFirstUpdateInit() => SkyStoreGardenAISubControllerExt.OnFirstUpdateInit(this, context);

        public void UpdatePopupOffer() => SkyStoreGardenAISubControllerExt.UpdatePopupOffer(this, context);

        /// <summary>
        /// The store has both a four-a-second tick and a per-frame OnUpdate, each using the context
        /// it is given.
        /// </summary>
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => SkyStoreGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public override void OnUpdate(GardenLogicContext context, float deltaTime) => SkyStoreGardenAISubControllerExt.OnUpdate(this, context, deltaTime);

        public void ForceGenerateStore() => SkyStoreGardenAISubControllerExt.ForceGenerateStore(this, context);

        public void Purchase(string skyOfferId) => SkyStoreGardenAISubControllerExt.Purchase(this, context, skyOfferId);

        /// <summary>
        /// An override that returns the extension's bool for the given product id.
        /// </summary>
        public override bool HandleIAPPurchase(string productId) => SkyStoreGardenAISubControllerExt.HandleIAPPurchase(this, context, productId);

        public void RejectLastChanceOffer(string skyOfferId) => SkyStoreGardenAISubControllerExt.RejectLastChanceOffer(this, context, skyOfferId);

        /// <summary>
        /// isAuto is passed on unchanged along with the offer id.
        /// </summary>
        public void OnPopupOfferShown(string offerId, bool isAuto) => SkyStoreGardenAISubControllerExt.OnPopupOfferShown(this, context, offerId, isAuto);
    }
}
