/*
 * Fills a crop order view from its order: the crop template is looked up by ID, its icon is shown,
 * and the remaining count is written as text. SetCount can be called again later to update only
 * the count.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{

    public static class CropOrderViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void Initialize(CropOrderView cropOrderView, CropOrder cropOrder)
        {
            var cropTemplate = CropTemplate.GetCropById(cropOrder.cropTemplateId);
            // An unknown template ID logs a warning and returns before the icon or count is set,
            // so the view keeps whatever it showed before.
            if (cropTemplate == null)
            {
                SkyDebug.LogWarning("[CropOrderViewExt].Initialize: Invalid crop template ID [" + cropOrder.cropTemplateId + "]");
                return;
            }

            cropOrderView.iconRenderer.SetAndUpdateSprite(cropTemplate.iconSprite);

            SetCount(cropOrderView, cropOrder.countLeft);
        }

        public static void SetCount(CropOrderView cropOrderView, int count)
        {
            // When countText is absent, the null-conditional skips the update.
            cropOrderView.countText?.SetText(count.ToString());
        }
    }
}
