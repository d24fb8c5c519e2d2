/*
 * Builds and maintains the sprite that a placed house decor shows inside its container. Initialize
 * looks up the decor template by id, then either reuses the container's existing sprite or
 * instantiates the template's sprite prefab. It parents the sprite under the container at unit
 * scale, initializes it, optionally hides its main sprite, and then records the container's world
 * size and applies the flip. The other helpers read or write sorting through the container's
 * SortingGroup when one is present, and set the horizontal flip through the local X scale while
 * compensating for a mirrored parent.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public static class HouseDecorContainerExt
    {
        /// <summary>
        /// Returns early and leaves the container unchanged in three cases: the template id is
        /// unknown, the template has no sprite prefab, or instantiation yields no HouseDecorSprite.
        /// </summary>
        public static void Initialize(HouseGame game, HouseGameView gameView, HouseView houseView, HouseDecorContainer decorContainer, string decorTemplateId, long instanceId, bool isFlipped)
        {
            HouseDecorTemplate template = HouseDecorTemplate.GetById(decorTemplateId);
            if (template == null)
            {
                SkyDebug.Log($"[HouseDecorContainerExt].CreateDecorByTemplateId Failed to find decorTemplate: {decorTemplateId}");
                return;
            }

            if (template.spritePrefab == null)
            {
                SkyDebug.Log($"[HouseDecorContainerExt].CreateDecorByTemplateId spritePrefab of decorTemplate is null for {decorTemplateId}");
                return;
            }

            // An already assigned decorView is reused, so calling Initialize again re-parents and
            // re-initializes the same sprite instead of creating a second one.
            HouseDecorSprite decorSprite = decorContainer.decorView ?? template.spritePrefab.Instantiate<HouseDecorSprite>();
            if (decorSprite == null)
            {
                SkyDebug.LogError(
                    "[HouseDecorContainerExt].Initialize",
                    $"Could not instantiate the sprite prefab for decor '{decorTemplateId}' " +
                    $"({template.spritePrefab}) - the asset failed to load or has no " +
                    $"HouseDecorSprite component. Skipping this decor.");
                return;
            }
            decorContainer.decorView = decorSprite;
            // Passing false to SetParent keeps the sprite's local transform values. The next two
            // lines then reset it to the container's origin at unit scale, before the size is
            // measured and the flip is applied.
            decorSprite.transform.SetParent(decorContainer.transform, false);
            decorSprite.transform.localPosition = Vector3.zero;
            decorSprite.transform.localScale = Vector3.one;

            SkyDebug.Log($"[HouseDecorContainerExt].CreateDecorByTemplateId Instantiated decorSprite for {decorTemplateId}");
            decorSprite.Initialize(game, gameView, houseView, decorContainer, decorTemplateId);

            SkyDebug.Log($"[HouseDecorContainerExt].CreateDecorByTemplateId initialized decorContainer for {decorTemplateId}");

            // For decors flagged with an invisible main sprite, the asset renderer stops driving
            // alpha and the SpriteRenderer is disabled, so the main sprite is not drawn.
            if (decorSprite.isMainSpriteInvisible)
            {
                SkyAssetSpriteRenderer assetSpriteRenderer = decorSprite.GetComponent<SkyAssetSpriteRenderer>();
                if (assetSpriteRenderer != null)
                {
                    assetSpriteRenderer.controlsAlpha = false;
                }

                SpriteRenderer spriteRenderer = decorSprite.GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    spriteRenderer.enabled = false;
                }
            }

            // The size is measured after the sprite is parented and reset to unit scale, and
            // before SetFlip changes the X scale.
            var decorSize = HouseViewUtil.GetDecorWorldSize(gameView, decorContainer);  // decorContainer.WorldSize is set soon to the result
            decorContainer.WorldSize = decorSize;
            decorContainer.SetFlip(isFlipped);
        }

        /// <summary>
        /// Falls back to HouseDecorType.None when no template is found for the container's id,
        /// including when the container is null and a null id is passed.
        /// </summary>
        public static HouseDecorType GetDecorType(HouseDecorContainer decorSprite)
        {
            var template = HouseDecorTemplate.GetById(decorSprite?.DecorId);
            if (template == null)
            {
                return HouseDecorType.None;
            }

            return template.decorType;
        }

        /// <summary>
        /// Prefers the SortingGroup's layer, because a group sorts its children as one unit.
        /// Without a group, the container's own sprite renderer is read.
        /// </summary>
        public static int GetSortingLayerID(HouseDecorContainer decorSprite)
        {
            return decorSprite.sortingGroup != null
                ? decorSprite.sortingGroup.sortingLayerID
                : decorSprite.spriteRndr.sortingLayerID;
        }

        public static int GetSortingOrder(HouseDecorContainer decorSprite)
        {
            return decorSprite.sortingGroup != null
                ? decorSprite.sortingGroup.sortingOrder
                : decorSprite.spriteRndr.sortingOrder;
        }

        /// <summary>
        /// Only a SortingGroup is updated, so the call does nothing when GetSortingGroup finds
        /// none. The layer is set by name from the enum member's text, so each SkySortLayerType
        /// member name must match a sorting layer defined in the project.
        /// </summary>
        public static void SetSorting(HouseView houseView, HouseDecorContainer decorSprite, SkySortLayerType sortLayer, int sortOrder)
        {
            var group = decorSprite.GetSortingGroup();
            if (group != null)
            {
                group.sortingLayerName = sortLayer.ToString();
                group.sortingOrder = sortOrder;
            }
        }

        public static void SetFlip(HouseView houseView, HouseDecorContainer decorSprite, bool isFlipped)
        {
            if (decorSprite == null)
            {
                return;
            }

            // Multiplying by -1 when the parent is mirrored cancels the parent's flip, so the
            // world facing depends only on isFlipped. For example, a parent with lossyScale.x of
            // -2 and isFlipped false gives a local X scale of -1, which renders unflipped.
            int parentFlipScale = decorSprite.transform.parent != null && decorSprite.transform.parent.lossyScale.x < 0 ? -1 : 1;
            int flipScale = parentFlipScale * (isFlipped ? -1 : 1);
            // Y and Z are forced to 1 and X to a magnitude of 1, which discards any other local
            // scale on the container.
            decorSprite.transform.localScale = new Vector3(flipScale, 1f, 1f);
            decorSprite.isFlipped = isFlipped;
        }

        /// <summary>
        /// Reapplies the stored isFlipped, which restores unit scale and recomputes the
        /// compensation when the parent's mirroring has changed since the last SetFlip.
        /// </summary>
        public static void ResetFlipAndScale(HouseView houseView, HouseDecorContainer houseDecor)
        {
            if (houseDecor == null)
            {
                return;
            }

            houseDecor.SetFlip(houseDecor.isFlipped);
        }
    }
}
