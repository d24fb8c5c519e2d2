/*
 * Ties the garden's model, view and AI to one context that the base GameLogicContext keeps and
 * that is read back through typed properties.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Context of the garden: its GardenGame, GardenGameView and GardenGameAI.
    /// </summary>
    public partial class GardenLogicContext : GameLogicContext
    {
        /// <summary>
        /// Each property casts on every read, so an object of another type in the base field would
        /// throw InvalidCastException here.
        /// </summary>
        public GardenGame Game { get { return (GardenGame)base.game; } }
        public GardenGameView View { get { return (GardenGameView)base.view; } }
        public GardenGameAI Ai { get { return (GardenGameAI)ai; } }

        /// <summary>
        /// The constructor's typed parameters ensure that the objects handed to the base class
        /// start as the types the properties cast to.
        /// </summary>
        public GardenLogicContext(GardenGame game, GardenGameView view, GardenGameAI ai) : base(game, view, ai)
        {
        }
    }
}
