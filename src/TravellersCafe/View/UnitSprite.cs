using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The drawn part of a unit's view.
    /// </summary>
    public class UnitSprite : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
    }
}
