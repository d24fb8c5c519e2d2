/*
 * Fills a crop info icon with its crop template's sprite and, when the icon has a UI anchor, a
 * rendered preview of the crop. The preview reuses the garden view's render texture for that crop
 * when a render source is reserved for it. Otherwise it renders a new instance of the template's
 * sprite prefab. OnUnload releases the anchor.
 */
using System.Runtime.CompilerServices;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class CropInfoIconExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, CropInfoIcon infoIcon)
        {
            var template = infoIcon.GetCropTemplate();
            infoIcon.iconRndr?.SetAndUpdateSprite(template.iconSprite);

            if (infoIcon.anchorUiIcon != null)
            {
                // Unloading first clears any preview left from an earlier initialization before a
                // new one is attached.
                infoIcon.anchorUiIcon.Unload();

                var uiGen = MetaManager.instance.view.GetSubView<RenderToUISubView>();

                // check if gardenview has matched crop render src
                var cropSrcToResrvIdx = gameView
                    .GetSubView<GardenSubView>()
                    .GardenView
                    .GetCropRenderSrcId(infoIcon.TemplateId);

                // An id of 0 means the garden view has no render source for this crop, so a
                // dedicated render is started instead.
                if (cropSrcToResrvIdx != 0)
                {
                    var src = uiGen.GetRenderSource(cropSrcToResrvIdx);
                    var anchorTarget = infoIcon.anchorUiIcon.AddOrGetTarget();
                    anchorTarget.rawImage.texture = src.GetRenderTextureInUse(); // force share texture
                }
                else
                {
                    uiGen.Render(infoIcon.anchorUiIcon, () =>
                    {
                        return template.spritePrefab.Instantiate();
                    });
                }
            }
        }


        public static void OnUnload(BaseGame game, BaseGameView gameView, CropInfoIcon infoIcon)
        {
            infoIcon.anchorUiIcon?.Unload();
        }
    }
}
