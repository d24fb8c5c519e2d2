/*
 * Forwards Mama Bear's first update, update, honey harvest and spawn calls to
 * BearAISubControllerExt, with this instance and the context each caller passes in.
 */
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Mama Bear: her honey stock and her spawn.
    /// </summary>
    public class BearAISubController : GardenAISubController
    {
        public override void OnFirstUpdate(GardenLogicContext context) => BearAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => BearAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        /// <summary>
        /// Returns the harvested honey as an IdleNum. The context here is the caller's
        /// LogicContext, not the inherited field.
        /// </summary>
        public IdleNum HarvestRawHoney(LogicContext context) => BearAISubControllerExt.HarvestRawHoney(this, context);
        public void EnsureBearSpawn(GardenLogicContext context, bool isSpawnInLounge = false) => BearAISubControllerExt.EnsureBearSpawn(this, context, isSpawnInLounge);
    }
}
