using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Particles drawn in the UI: plays the ParticleSystem on its object.
    /// </summary>
    public class UIParticleSystem : MonoBehaviour
    {
        public void Play(bool withChildren)
        {
            GetComponent<ParticleSystem>()?.Play(withChildren);
        }
    }
}
