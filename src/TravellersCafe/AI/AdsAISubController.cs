namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's ads part; its ticks run AdsAISubControllerExt.
    /// </summary>
    public class AdsAISubController : CoreGameAISubController
    {
        public override void OnUpdate(float deltaTime) => AdsAISubControllerExt.OnUpdate(this, context, deltaTime);

        public override void OnUpdateFourFPS() => AdsAISubControllerExt.OnUpdateFourFPS(this, context);
    }
}
