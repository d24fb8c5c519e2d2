namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Equipped pets: spawned at their avatars and kept following them.
    /// </summary>
    public class PetGardenAISubController : GardenAISubController
    {
        public override void OnFirstUpdate(GardenLogicContext context) => PetGardenAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => PetGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
