using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sprite tinted up to fill (0..1), e.g. food being cooked.
    /// </summary>
    public class SpriteTintFill : MonoBehaviour
    {
        public float fill;
    }
}
