namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The endless offer chain (EndlessOfferGardenAISubControllerExt).
    /// </summary>
    public class EndlessOfferGardenAISubController : AISubController
    {
        public override void OnUpdateFourFPS(float deltaTime) => EndlessOfferGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void Purchase(int claimIndex) => EndlessOfferGardenAISubControllerExt.Purchase(this, (GardenLogicContext)context, claimIndex);

        public override bool HandleIAPPurchase(string productId) => EndlessOfferGardenAISubControllerExt.HandleIAPPurchase(this, context, productId);
    }
}
