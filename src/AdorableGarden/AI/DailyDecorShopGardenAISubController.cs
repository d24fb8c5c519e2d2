using Miraren.AdorableGarden.Model;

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

        /// <summary>
        /// The live guest left the normal way: forget it, so the next visit can spawn.
        /// </summary>
        public void OnGuestLeaving(Unit unit)
        {
            if (unit.instanceId == liveGuestInstanceId)
            {
                liveGuestInstanceId = 0;
            }
        }
    }
}
