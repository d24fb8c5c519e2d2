/*
 * Fills a skin info icon from its skin template: a thumbnail sprite when the icon has a thumbnail
 * renderer, and a rendered instance of the skin's sprite prefab when it has a UI anchor. OnUnload
 * unloads whichever of the two slots exist.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UISkinInfoIconExt
    {
        /// <summary>
        /// Assumes UISkinInfo has valid content
        /// </summary>
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UISkinInfoIcon infoIcon)
        {
            if (infoIcon.thumbnailRndr != null)
            {
                var skinTemplate = infoIcon.GetSkinTemplate();
                infoIcon.thumbnailRndr.SetAndUpdateSprite(skinTemplate.thumbnailSprite);
            }

            if (infoIcon.anchorIcon != null)
            {
                // The anchor is unloaded first, so a repeated initialize renders into a cleared
                // anchor.
                infoIcon.anchorIcon.Unload();

                var skinTemplate = infoIcon.GetSkinTemplate();
                // The factory runs inside the render call, instantiating the template's sprite
                // prefab when the sub-view requests it.
                MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(infoIcon.anchorIcon, () => skinTemplate.spritePrefab.Instantiate());
            }
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, UISkinInfoIcon infoIcon)
        {
            infoIcon.thumbnailRndr?.Unload();
            infoIcon.anchorIcon?.Unload();
        }
    }
}
