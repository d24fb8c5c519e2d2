/*
 * Applies a gear rarity to an info panel. It sets a localized rarity name, then a major and a
 * minor colour on two lists of graphics. When a gear template is available, its rarity replaces
 * whatever value was already on the panel. Text graphics get a darker, more saturated shade of the
 * same colour than plain graphics, so text stands out against the matching fills.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class UIGearInfoRarityExt
    {
    }

    #endregion

    #region Event Handles

    public static partial class UIGearInfoRarityExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIGearInfoRarity rarityInfo)
        {
            // Without a template, the Rarity value already set on the panel is used. This lets the
            // panel show a rarity with no gear behind it.
            GearTemplate template = rarityInfo.GetGearTemplate();
            if (template != null)
            {
                rarityInfo.Rarity = template.rarity;
            }

            // A rarity not handled in the switch leaves the text null and both colours white.
            string rarityDes = null;

            Color color = Color.white;
            Color minorColor = Color.white;

            switch (rarityInfo.Rarity)
            {
                case GearRarity.Normal:
                    rarityDes = ScriptLocalization.Rarity.Common;
                    color = new Color(0.714f, 0.678f, 0.706f);// #B6ADB4
                    minorColor = new Color(0.965f, 0.910f, 0.953f);// #F6E8F3
                    break;
                case GearRarity.Rare:
                    rarityDes = ScriptLocalization.Rarity.Rare;
                    color = new Color(0.537f, 0.765f, 0.565f);// #89C390
                    minorColor = new Color(0.769f, 0.969f, 0.800f);// #C4f7CC
                    break;
                case GearRarity.Epic:
                    rarityDes = ScriptLocalization.Rarity.Epic;
                    color = new Color(0.494f, 0.702f, 0.808f); //#7eb3ce
                    minorColor = new Color(0.769f, 0.898f, 0.969f);// #c4e5f7
                    break;
                case GearRarity.Legendary:
                    rarityDes = ScriptLocalization.Rarity.Legendary;
                    color = new Color(0.914f, 0.612f, 0.369f);// #e99c5e
                    minorColor = new Color(0.984f, 0.933f, 0.859f);// #FBEEDB
                    break;

            }
            // The rarity label is optional, so a panel without one still gets its colours.
            rarityInfo.rarityText?.SetText(rarityDes);

            // Only TMP text is shaded through ToTextColor; other graphics take the raw colour.
            foreach (var graphic in rarityInfo.majorColorGraphics)
            {
                if (graphic is TMP_Text)
                {
                    graphic.SetColor(ToTextColor(color));
                }
                else
                {
                    graphic.color = color;
                }
            }

            foreach (var graphic in rarityInfo.minorColorGraphics)
            {
                if (graphic is TMP_Text)
                {
                    graphic.SetColor(ToTextColor(minorColor));
                }
                else
                {
                    graphic.color = minorColor;
                }
            }
        }
    }

    #endregion

    #region Privatness

    #endregion

    #region Callbacks

    #endregion

    #region Helpers

    public static partial class UIGearInfoRarityExt
    {
        /// <summary>
        /// Keeps the hue but scales saturation by 1.2 and brightness by 0.8. For example,
        /// saturation 0.5 and brightness 0.9 become 0.6 and 0.72.
        /// </summary>
        private static Color ToTextColor(Color color)
        {
            HSBColor hsbColor = new HSBColor(color);
            hsbColor.s *= 1.2f;
            hsbColor.b *= 0.8f;
            return hsbColor.ToColor();
        }
    }

    #endregion
}
