namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The sanctuary's fairies: their visits and the fence alert.
    /// </summary>
    public class SanctuaryFairyAISubController : CoreGameAISubController
    {
        public override void OnUpdate(float deltaTime) => SanctuaryFairyAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => SanctuaryFairyAISubControllerExtension.OnUpdateFourFPS(this, context);
        public void CreateFairy(string fairyId) => SanctuaryFairyAISubControllerExtension.CreateFairy(this, context, fairyId);
    }
}
