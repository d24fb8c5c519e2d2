/*
 * Initialize registers the sub-controllers, then sets up the garden. OnUpdate counts the frame,
 * runs the garden and its units, then runs the sub-controllers.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden's AI controller.
    /// </summary>
    public partial class GardenGameAI : BaseGameAI
    {
        public void Initialize(GardenLogicContext context)
        {
            AddGardenAISubControllers(context);
            InitializeGarden(context);
        }

        public void OnUpdate(GardenLogicContext context, float deltaTime)
        {
            updateFrames++;
            OnUpdateGarden(context, deltaTime);
            OnUpdateAISubControllers(deltaTime);
            // Set after every update, so it is still false throughout the first frame's work.
            context.Game.isInitialized = true;
        }
    }
}
