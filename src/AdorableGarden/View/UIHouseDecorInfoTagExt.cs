/*
 * Shows one tag view for each flag set in a decor's tag mask. OnInitialize reads the mask from the
 * template. SetTags first releases every pooled tag view and then takes one from the pool per
 * matching flag, so repeated calls replace the tags rather than add to them.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorInfoTagExt
    {
        public static void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UIHouseDecorInfoTag tagInfo)
        {
            HouseDecorTemplate template = tagInfo.GetHouseDecorTemplate();
            HouseDecorTags tag = template.decorTag;
            SetTags(game, gameView, tagInfo, tag);
        }

        public static void SetTags(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UIHouseDecorInfoTag tagInfo, HouseDecorTags tags)
        {
            tagInfo.tagPool.ReleaseAll();

            foreach (HouseDecorTags tagFlag in EnumUtil.GetValues<HouseDecorTags>())
            {
                // A member matches when it shares any bit with the mask, so a member whose value
                // is zero never matches. Members are visited in the order GetValues returns them.
                if ((tags & tagFlag) != 0)
                {
                    var tagView = tagInfo.tagPool.Get<UIHouseDecorTag>();
                    tagView.Initialize(tagFlag);
                }
            }
        }


    }
}
