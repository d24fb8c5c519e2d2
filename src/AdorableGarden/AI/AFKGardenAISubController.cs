/*
 * Holds the cached AFK gold and seconds, and forwards each hook and the claim to
 * AFKGardenAISubControllerExt with this instance. The static class does the work and shares state
 * with this controller only through these two fields.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Offline (AFK) gold: the gold and seconds cached at the last return, until claimed.
    /// </summary>
    public class AFKGardenAISubController : GardenAISubController
    {
        public IdleNum cachedAfkGold = IdleNum.zero;
        public long cachedAfkSec = -1;

        public override void OnFirstUpdate(GardenLogicContext context) => AFKGardenAISubControllerExt.FirstUpdate(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => AFKGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        public override void OnApplicationResume(GardenLogicContext context) => AFKGardenAISubControllerExt.OnApplicationResume(this, context);
        /// <summary>
        /// Uses the inherited context field, because this call takes no context parameter.
        /// </summary>
        public void ClaimAFKGold(int claimState, Action<string, LootChest> doneCallback) => AFKGardenAISubControllerExt.ClaimAFKGold(this, context, claimState, doneCallback);
    }
}
