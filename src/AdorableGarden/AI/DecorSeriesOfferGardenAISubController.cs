/*
 * Forwards the decor series offer's update, step purchases and store purchase callbacks to
 * DecorSeriesOfferGardenAISubControllerExt with this instance and a context.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The decor series offer, sold step by step (DecorSeriesOfferGardenAISubControllerExt).
    /// </summary>
    public class DecorSeriesOfferGardenAISubController : GardenAISubController
    {
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => DecorSeriesOfferGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        /// <summary>
        /// Uses the inherited context, and passes step on as given.
        /// </summary>
        public void Purchase(int step) => DecorSeriesOfferGardenAISubControllerExt.Purchase(this, context, step);

        public override bool HandleIAPPurchase(string productId) => DecorSeriesOfferGardenAISubControllerExt.HandleIAPPurchase(this, context, productId);
    }
}
