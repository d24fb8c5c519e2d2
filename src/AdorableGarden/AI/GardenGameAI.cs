namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden's AI controller; it creates the garden's sub-controllers.
    /// </summary>
    public class GardenGameAI : BaseGameAI
    {
        public void OnUpdate(GardenLogicContext context, float deltaTime)
        {
            buffManager.OnUpdate(context, deltaTime);
            OnUpdateAISubControllers(deltaTime);
        }

        public void CreateAISubControllers(GardenLogicContext context)
        {
            AddAISubController(context, new HeartLvlAISubController());
        }
    }
}
