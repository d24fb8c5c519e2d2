using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Shows a SkyAssetSprite on the SpriteRenderer of its GameObject. The art is not part of the
    /// logic layer, so the shown sprite is a blank one named after the asset; a null asset hides it.
    /// </summary>
    public partial class SkyAssetSpriteRenderer : MonoBehaviour
    {
        public SkyAssetSprite sprite;

        public void SetAndUpdateSprite(SkyAssetSprite sprite)
        {
            this.sprite = sprite;
            SpriteRenderer rndr = GetComponent<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
            if (sprite == null)
            {
                rndr.sprite = null;
                rndr.enabled = false;
                return;
            }
            Sprite shown = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
            shown.name = sprite.spriteName;
            rndr.sprite = shown;
            rndr.enabled = true;
        }
    }
}
