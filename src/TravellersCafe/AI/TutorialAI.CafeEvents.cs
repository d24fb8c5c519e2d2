namespace Miraren.TravellersCafe.AI
{
    public partial class TutorialAI
    {
        /// <summary>
        /// Each frame the tutorial monitor starts unless one runs or a lock is held.
        /// </summary>
        public override void OnUpdate(float deltaTime) => TutorialAIController.OnUpdate(context, this);
    }
}
