/*
 * Sets an item info icon's sprite and toggles two anchors: one marks the last tier of the item's
 * series, and the other marks generator templates.
 */
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeItemInfoIconExt
    {
        public static void OnInitialize(Model.BaseGame game, BaseGameView gameView, UIMergeItemInfoIcon infoIcon)
        {
            var itemTemplate = infoIcon.GetItemTemplate();
            if (itemTemplate?.iconSprite != null)
            {
                infoIcon.spriteRndr?.SetAndUpdateSprite(itemTemplate.iconSprite);
            }

            // The final tier is judged by position within the series the template belongs to.
            var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
            var isFinal = series.IsFinalItem(infoIcon.TemplateId);
            infoIcon.anchorFinalTier?.AddOrRemoveChild(isFinal);
            var isGenerator = itemTemplate is MBGenItemTemplate;
            infoIcon.anchorGenerator?.AddOrRemoveChild(isGenerator);
        }
    }
}
