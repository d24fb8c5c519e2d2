/*
 * Shows, clears and measures the covering and frame of a framed decor sprite. ShowCovering loads a
 * sprite into the covering renderer and warns when that renderer is missing or no sprite resolved.
 * ClearCovering unloads it, and GetFrameWorldWidth gives the frame's width in world units.
 */
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class HouseDecorSpriteFramedExt
    {
        public static void ShowCovering(HouseDecorSpriteFramed framed, SkyAssetSprite coveringSprite)
        {
            if (framed == null)
            {
                return;
            }

            if (framed.coveringAssetRndr == null)
            {
                SkyDebug.LogWarning(
                    $"[DecorShopDraft] HouseDecorSpriteFramed on {framed.name} is missing " +
                    $"coveringAssetRndr - the covering cannot be framed");
                return;
            }

            framed.coveringAssetRndr.SetAndUpdateSprite(coveringSprite);

            SpriteRenderer renderer = framed.coveringAssetRndr.GetSpriteRenderer();
            // The check runs after loading and only warns; the renderer keeps whatever state the
            // load left.
            if (renderer == null || renderer.sprite == null)
            {
                SkyDebug.LogWarning(
                    $"[DecorShopDraft] HouseDecorSpriteFramed on {framed.name} could " +
                    $"not resolve the covering sprite");
            }
        }

        public static void ClearCovering(HouseDecorSpriteFramed framed)
        {
            if (framed == null)
            {
                return;
            }

            framed.coveringAssetRndr?.Unload();
        }

        public static float GetFrameWorldWidth(HouseDecorSpriteFramed framed)
        {
            if (framed == null
                || framed.spriteRndr == null
                || framed.spriteRndr.sprite == null)
            {
                return 0f;
            }

            // Multiplies the sprite's local width by the absolute world X scale, so a mirrored
            // frame still yields a positive width. For example, a 2-unit sprite at lossyScale.x
            // -1.5 gives 3.
            return framed.spriteRndr.sprite.bounds.size.x
                * Mathf.Abs(framed.spriteRndr.transform.lossyScale.x);
        }
    }
}
