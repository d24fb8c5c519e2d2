/*
 * Draws a unit's sprite into an info icon's anchor through RenderToUISubView, unloading any
 * earlier render first so the icon holds one render at a time.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIUnitInfoIconExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIUnitInfoIcon infoIcon)
        {
            infoIcon.anchorIcon?.Unload();

            var unitTemplate = UnitTemplate.GetUnitById(infoIcon.TemplateId);
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(infoIcon.anchorIcon, () => {
                var instance = unitTemplate.spritePrefab.Instantiate();

                // Avatar units are dressed from the icon's own Avatar, or from the game's avatar
                // for the template when the icon has none.
                if (unitTemplate is AvatarUnitTemplate avatarTemplate) {
                    var avatarSprite = instance.GetComponent<AvatarSprite>();
                    var avatarData = infoIcon.Avatar;
                    avatarData ??= game.GetAvatarByUnitTemplateId(avatarTemplate.templateId);
                    avatarSprite.Initialize(game, gameView, avatarData);
                }

                // A static pose sets the Static animator layer to full weight.
                if (infoIcon.isStaticPose) {
                    var unitSprite = instance.GetComponent<UnitSprite>();
                    var layerIndex = unitSprite.anim.GetLayerIndex("Static");
                    unitSprite.anim.SetLayerWeight(layerIndex, 1f);
                }

                return instance;
            }, isOneUseRenderer: true);
        }
        public static void OnUnload(BaseGame game, BaseGameView gameView, UIUnitInfoIcon infoIcon)
        {
            // Releases the icon's render; a null anchor is skipped.
            infoIcon.anchorIcon?.Unload();
        }
    }
}
