using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Garden prestige (renovate or move) and its reward ceremony.
    /// </summary>
    public class PrestigeGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// The running ceremony; set while it plays, so a second one cannot start.
        /// </summary>
        public Coroutine CeremonyCoroutine;

        public override void OnUpdate(GardenLogicContext context, float deltaTime) => PrestigeGardenAISubControllerExt.OnUpdate(this, context, deltaTime);
        public void Prestige() => PrestigeGardenAISubControllerExt.Prestige(this, context);
    }
}
