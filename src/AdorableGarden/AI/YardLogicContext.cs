/*
 * Gives yard logic typed access to the yard's model, view and AI, which the base context keeps.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Context of the yard: its YardGame, YardGameView and YardGameAI.
    /// </summary>
    public class YardLogicContext : GameLogicContext
    {
        /// <summary>
        /// The constructor stores these as base types, and each getter casts them back.
        /// </summary>
        public YardGame Game { get { return (YardGame)base.game; } }
        public YardGameView View { get { return (YardGameView)base.view; } }
        public YardGameAI Ai { get { return (YardGameAI)ai; } }

        public YardLogicContext(YardGame game, YardGameView view, YardGameAI ai) : base(game, view, ai)
        {
        }
    }
}
