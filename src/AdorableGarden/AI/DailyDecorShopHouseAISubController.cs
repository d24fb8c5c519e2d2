namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The decor shop's AI in the house: refreshes the offer window (DailyDecorShopHouseAISubControllerExt)
    /// and remembers whether a purchase is running and whether the shop overlay is open.
    /// </summary>
    public class DailyDecorShopHouseAISubController : HouseAISubController
    {
        public bool purchaseInProgress;
        public bool isOverlayOpen;

        public override void OnFirstUpdate(HouseLogicContext context) => DailyDecorShopHouseAISubControllerExt.OnFirstUpdate(this, context);
        public override void OnUpdateFourFPS(HouseLogicContext context, float deltaTime) => DailyDecorShopHouseAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
