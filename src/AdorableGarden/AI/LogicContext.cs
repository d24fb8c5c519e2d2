using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// What game logic runs against: the game's model, its view and its AI controller.
    /// </summary>
    public class LogicContext
    {
        public BaseGame game;
        public BaseGameView view;
        public BaseGameAI ai;

        public LogicContext(BaseGame game, BaseGameView view, BaseGameAI ai)
        {
            this.game = game;
            this.view = view;
            this.ai = ai;
        }
    }
}
