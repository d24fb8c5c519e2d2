/*
 * Routes the hatcheries' updates and requests to SanctuaryEggAISubControllerExtension, passing
 * this controller with the shared context. HatchEgg names a hatchery by its decor slot id, and
 * GenerateNewLootString returns whatever string the extension builds.
 */
namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The sanctuary hatcheries: fairy eggs, their item costs and hatching.
    /// </summary>
    public class SanctuaryEggAISubController : CoreGameAISubController
    {
        public override void OnUpdate(float deltaTime) => SanctuaryEggAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => SanctuaryEggAISubControllerExtension.OnUpdateFourFPS(this, context);
        public void HatchEgg(string decorSlotId) => SanctuaryEggAISubControllerExtension.HatchEgg(this, context, decorSlotId);
        public string GenerateNewLootString() => SanctuaryEggAISubControllerExtension.GenerateNewLootString(this, context);
    }
}
