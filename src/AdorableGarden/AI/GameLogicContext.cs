using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Context of a game with rooms and crops (garden or house).
    /// </summary>
    public partial class GameLogicContext : LogicContext
    {
        public new CoreGame game { get { return (CoreGame)base.game; } }
        public new CoreGameView view { get { return (CoreGameView)base.view; } }

        public GameLogicContext(CoreGame game, CoreGameView view, BaseGameAI ai) : base(game, view, ai)
        {
        }
    }
}
