using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetSpriteRenderer
    {
        /// <summary>
        /// Shows or hides the sprite without changing it.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            SpriteRenderer rndr = GetComponent<SpriteRenderer>();
            if (rndr != null)
            {
                rndr.enabled = isEnabled;
            }
        }

        /// <summary>
        /// Lets go of the sprite; nothing is shown until the next SetAndUpdateSprite.
        /// </summary>
        public void Unload() => SetAndUpdateSprite(null);
    }
}
