/*
 * Fills a decor info icon from the decor template it reports: the decor sprite and thumbnail, a
 * size cap chosen by decor type, and the type icon and its panel. Each visual part is optional and
 * is skipped when unassigned.
 */
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorInfoIconExt
    {
        public static void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UIHouseDecorInfoIcon decorInfo, string decorTemplateId)
        {
            HouseDecorTemplate template = decorInfo.GetHouseDecorTemplate();

            decorInfo.spriteRndr?.SetAndUpdateSprite(template.decorSprite);

            if (decorInfo.spritePivot != null)
            {
                // Floor and Wall decors use their own caps, and every other type uses itemMaxSize.
                // The same value caps both axes, so a cap of 1.5 gives a 1.5 by 1.5 limit.
                var maxSize = -1f;
                switch (template.decorType)
                {
                    case Model.HouseDecorType.Floor:
                        maxSize = decorInfo.floorMaxSize;
                        break;
                    case Model.HouseDecorType.Wall:
                        maxSize = decorInfo.wallMaxSize;
                        break;
                    default:
                        maxSize = decorInfo.itemMaxSize;
                        break;
                }
                decorInfo.spritePivot.maxSize = new Vector2(maxSize, maxSize);
            }

            decorInfo.thumbnailRndr?.SetAndUpdateSprite(template.thumbnailSprite);

            if (decorInfo.typeIconPanel != null)
            {
                // When showTypeOnlyOnWallOrFloor is set, the panel is shown only for Wall and
                // Floor decors; otherwise it is always shown.
                if (decorInfo.showTypeOnlyOnWallOrFloor)
                {
                    if (template.decorType == Model.HouseDecorType.Wall || template.decorType == Model.HouseDecorType.Floor)
                    {
                        decorInfo.typeIconPanel.SetActive(true);
                    }
                    else
                    {
                        decorInfo.typeIconPanel.SetActive(false);
                    }
                }
                else
                {
                    decorInfo.typeIconPanel.SetActive(true);
                }
            }
            if (decorInfo.typeIconRndr != null)
            {
                // The type icon sprite is set even when its panel has just been deactivated.
                var iconSprite = HouseViewUtil.GetDecorTypeIconSprite(template.decorType);
                decorInfo.typeIconRndr.SetAndUpdateSprite(iconSprite);
            }
        }
    }
}
