using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
    public partial class AIUnit
    {
        /// <summary>
        /// Runs the current action for one tick with the AI's own context and action manager (a tutorial ticking
        /// one unit by hand while the AI is paused).
        /// </summary>
        public void OnUpdate(CoreGame game, CoreGameAI ai, CoreGameView view, float deltaTime)
        {
            OnUpdate(ai.context, ai.actionManager, deltaTime);
        }
    }
}
