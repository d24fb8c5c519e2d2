using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Context of the house scene: its HouseGame, HouseGameView and HouseGameAI.
    /// </summary>
    public partial class HouseLogicContext : GameLogicContext
    {
        public HouseGame Game { get { return (HouseGame)base.game; } }
        public HouseGameView View { get { return (HouseGameView)base.view; } }
        public HouseGameAI Ai { get { return (HouseGameAI)ai; } }

        public HouseLogicContext(HouseGame game, HouseGameView view, HouseGameAI ai) : base(game, view, ai)
        {
        }
    }
}
