using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// What AI code works on: the cafe model, its view and the AI controller.
    /// </summary>
    public partial class GameLogicContext
    {
        public CoreGame game;
        public CoreGameView view;
        public CoreGameAI ai;

        public GameLogicContext()
        {
        }

        public GameLogicContext(CoreGame game, CoreGameView view, CoreGameAI ai)
        {
            this.game = game;
            this.view = view;
            this.ai = ai;
        }
    }
}
