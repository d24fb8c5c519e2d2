namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Equipped pets: spawned at their avatars and kept following them.
    /// </summary>
    public class PetGardenAISubController : AISubController
    {
        public override void FirstUpdate() => PetGardenAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(float deltaTime) => PetGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
