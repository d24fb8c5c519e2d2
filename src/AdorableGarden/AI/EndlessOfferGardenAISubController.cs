/*
 * Forwards the endless offer chain's update, purchases by claim index and store purchase callbacks
 * to EndlessOfferGardenAISubControllerExt with this instance and a context.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The endless offer chain (EndlessOfferGardenAISubControllerExt).
    /// </summary>
    public class EndlessOfferGardenAISubController : GardenAISubController
    {
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => EndlessOfferGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        /// <summary>
        /// claimIndex goes to the Ext as given, together with the inherited context.
        /// </summary>
        public void Purchase(int claimIndex) => EndlessOfferGardenAISubControllerExt.Purchase(this, context, claimIndex);

        public override bool HandleIAPPurchase(string productId) => EndlessOfferGardenAISubControllerExt.HandleIAPPurchase(this, context, productId);
    }
}
