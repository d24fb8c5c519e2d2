/*
 * Fills in up to three optional image anchors on a skin info icon from the skin's template data: a
 * full image, an animated full image and a portrait. An anchor that the icon lacks is skipped.
 * When the skin has no sprite or sprite list of its own, the matching asset of the staff unit
 * named by staffTemplateId is used instead. For an unknown skin id, the child components are still
 * added but get no sprite.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;
using Miraren.TravellersCafe.Template;
using Miraren.UI;

namespace Miraren.TravellersCafe.View {

public static class SkinInfoIconController
{
    public static void OnInitialize(CoreGame game, SkinInfoIcon infoIcon, string skinTemplateId) {
        InitializeFullImage(game, infoIcon, skinTemplateId);
        InitializeFullImageAnimated(game, infoIcon, skinTemplateId);
        InitializePortrait(game, infoIcon, skinTemplateId);
    }

    private static void InitializeFullImage(CoreGame game, SkinInfoIcon infoIcon, string skinTemplateId) {
        if (infoIcon.anchorFullImage != null) {
            // The renderer child is added before the skin lookup, so an unknown skin id still
            // leaves an empty renderer on the anchor.
            var renderer = infoIcon.anchorFullImage.AddOrGetChild<SkyAssetSpriteRenderer>();
            SkinData skinData = SkinData.GetSkinDataById(skinTemplateId);
            if (skinData != null) {
                SkyAssetSprite fullSprite = skinData.fullSprite;
                if (fullSprite == null) {
                    fullSprite = UnitData.GetUnitById(skinData.staffTemplateId)?.fullSprite;
                }
                renderer?.SetAndUpdateSprite(fullSprite);
            }
        }
    }

    private static void InitializeFullImageAnimated(CoreGame game, SkinInfoIcon infoIcon, string skinTemplateId) {
        if (infoIcon.anchorFullImageAnimated != null) {
            var anim = infoIcon.anchorFullImageAnimated.AddOrGetChild<UISpriteSheetAnim>();
            SkinData skinData = SkinData.GetSkinDataById(skinTemplateId);
            if (skinData != null) {
                // Falls back to the staff unit's frame list. If both lists are null, the animation
                // is left unchanged.
                var sprites = skinData.fullSprites ?? UnitData.GetUnitById(skinData.staffTemplateId)?.fullSprites;
                if (sprites != null) {
                    // The animation gets an array of its own, filled element by element.
                    anim.sprites = new SkyAssetSprite[sprites.Length];
                    for (int i = 0; i < sprites.Length; ++i) {
                        anim.sprites[i] = sprites[i];
                        if (i == 0) {
                            // The first frame is shown at once, before the animation runs.
                            anim.render?.SetAndUpdateSprite(sprites[i]);
                        }
                    }
                }
            }
        }
    }

    private static void InitializePortrait(CoreGame game, SkinInfoIcon infoIcon, string skinTemplateId) {
        if (infoIcon.anchorPortrait != null) {
            var renderer = infoIcon.anchorPortrait.AddOrGetChild<SkyAssetSpriteRenderer>();
            SkinData skinData = SkinData.GetSkinDataById(skinTemplateId);
            if (skinData != null) {
                SkyAssetSprite portraitSprite = skinData.portraitSprite;
                if (portraitSprite == null) {
                    portraitSprite = UnitData.GetUnitById(skinData.staffTemplateId)?.portraitSprite;
                }
                renderer?.SetAndUpdateSprite(portraitSprite);
            }
        }
    }
}

}
