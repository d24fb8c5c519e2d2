using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetSprite
    {
        /// <summary>
        /// Loads the sprite. The art is not part of the logic layer, so it is a blank sprite named
        /// after the asset, as SkyAssetSpriteRenderer shows; give it back with UnloadSprite.
        /// </summary>
        public Sprite GetSprite()
        {
            Sprite sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
            sprite.name = spriteName;
            return sprite;
        }

        /// <summary>
        /// Releases a sprite that GetSprite loaded.
        /// </summary>
        public void UnloadSprite(Sprite sprite)
        {
            if (sprite != null)
            {
                Object.Destroy(sprite);
            }
        }
    }
}
