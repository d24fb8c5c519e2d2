using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class ItemView
    {
        /// <summary>
        /// The area the item's sprite covers (a point at the item without a sprite).
        /// </summary>
        public Bounds GetBounds()
        {
            SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            return spriteRenderer != null ? spriteRenderer.bounds : new Bounds(transform.position, Vector3.zero);
        }
    }
}
