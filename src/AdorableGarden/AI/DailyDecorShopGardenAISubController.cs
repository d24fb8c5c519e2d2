namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The decor-shop guest in the garden (DailyDecorShopGardenAISubControllerExt).
    /// </summary>
    public class DailyDecorShopGardenAISubController : GardenAISubController
    {
        public long liveGuestInstanceId;
        public float spawnRetryWaitSec;

        public override void Initialize() => DailyDecorShopGardenAISubControllerExt.Initialize(this, context);

        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => DailyDecorShopGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
