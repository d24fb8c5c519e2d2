using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetSpriteRenderer
    {
        /// <summary>
        /// Whether setting a sprite also sets the renderer's alpha; a view that fades the
        /// renderer itself turns it off.
        /// </summary>
        public bool controlsAlpha = true;

        /// <summary>
        /// Shows the sprite; the second sprite, when given, stands in while the first is missing.
        /// </summary>
        public void SetAndUpdateSprite(SkyAssetSprite sprite, SkyAssetSprite fallbackSprite)
        {
            SetAndUpdateSprite(sprite ?? fallbackSprite);
        }

        /// <summary>
        /// The renderer that draws the sprite (made on first use).
        /// </summary>
        public SpriteRenderer GetSpriteRenderer()
        {
            return GetComponent<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
        }
    }
}
