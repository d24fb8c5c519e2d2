namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The Skip-It pass daily claims (SkipItPassGardenAISubControllerExt).
    /// </summary>
    public class SkipItPassGardenAISubController : AISubController
    {
        public override void OnUpdateFourFPS(float deltaTime) => SkipItPassGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
    }
}
