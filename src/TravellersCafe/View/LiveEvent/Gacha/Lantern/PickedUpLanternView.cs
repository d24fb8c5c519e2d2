using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern
{
    /// <summary>
    /// A picked-up lantern floating away: its sprite (faded out as it rises), its trail particles, and how it
    /// speeds up (a top speed drawn between minSpeed and maxSpeed, reached at acceleration).
    /// </summary>
    public class PickedUpLanternView : MonoBehaviour
    {
        public SpriteRenderer spriteRndr;
        public List<ParticleSystem> particleList = new List<ParticleSystem>();
        public float minSpeed;
        public float maxSpeed;
        public float acceleration;
    }
}
