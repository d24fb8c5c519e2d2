using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Resets a fully upgraded yard and plays the reward ceremony once the yard has reloaded.
    /// </summary>
    public class PrestigeYardAISubController : YardAISubController
    {
        public Coroutine CeremonyCoroutine;

        public override void OnUpdate(float deltaTime) => this.OnUpdate(context, deltaTime);
        public void Prestige() => this.Prestige(context);
    }
}
