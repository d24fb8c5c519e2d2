using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitView
    {
        public bool IsFacingRight => !isFacingLeft;

        /// <summary>
        /// The drawn size of the unit's sprite in world units (zero without a sprite).
        /// </summary>
        public Vector2 GetSize()
        {
            SpriteRenderer spriteRenderer = UnitSprite != null ? UnitSprite.GetComponentInChildren<SpriteRenderer>() : null;
            return spriteRenderer != null ? (Vector2)spriteRenderer.bounds.size : Vector2.zero;
        }

        /// <summary>
        /// Shows the unit with another sprite prefab (a costume, a walk animation ...) in place of the current one.
        /// </summary>
        public void SetSprite(SkyAssetPrefab spritePrefab)
        {
            if (UnitSprite == null || spritePrefab == null)
            {
                return;
            }
            for (int i = UnitSprite.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(UnitSprite.transform.GetChild(i).gameObject);
            }
            spritePrefab.Instantiate().transform.SetParent(UnitSprite.transform, false);
        }
    }
}
