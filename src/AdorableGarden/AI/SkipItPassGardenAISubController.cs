namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The Skip-It pass daily claims (SkipItPassGardenAISubControllerExt).
    /// </summary>
    public class SkipItPassGardenAISubController : GardenAISubController
    {
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => SkipItPassGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
