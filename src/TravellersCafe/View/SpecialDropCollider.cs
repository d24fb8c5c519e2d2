using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A box around a cafe object, centred on it, that special drops keep out of.
    /// </summary>
    public class SpecialDropCollider : MonoBehaviour
    {
        public Vector2 size;

        public bool IsIntersecting(Vector2 worldPos)
        {
            Vector2 center = transform.position;
            return Mathf.Abs(worldPos.x - center.x) <= size.x / 2 && Mathf.Abs(worldPos.y - center.y) <= size.y / 2;
        }
    }
}
