/*
 * Adds two core-game AI entry points to the context; each passes the context itself to
 * CoreGameAIExtension.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    public partial class GameLogicContext
    {
        public void GenerateAndSetNewGuidedTask() => CoreGameAIExtension.GenerateAndSetNewGuidedTask(this);

        public GuidedTask GetRecommendedDecorBuild() => CoreGameAIExtension.GetRecommendedDecorBuild(this);
    }
}
