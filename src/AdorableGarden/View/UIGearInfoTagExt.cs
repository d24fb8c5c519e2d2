/*
 * Shows one coloured label for each flag set in a gear template's tags. It tests every GearTags
 * value against the template's flags and takes a label from a pool for each match. The pool is
 * emptied first, so showing the panel again rebuilds the list. Each label gets localized text
 * keyed by the flag's name, and a back and front colour from fixed per-tag tables.
 */
using System;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class UIGearInfoTagExt
    {
    }

    #endregion

    #region Event Handles

    public static partial class UIGearInfoTagExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, UIGearInfoTag tagInfo)
        {
            // GearTags is used as a bit set; a template can carry several tags at once.
            GearTags tags = tagInfo.GetGearTemplate().tags;
            tagInfo.tagPool.ReleaseAll();
            // Labels appear in the order of the enum's values, not in any order stored on the
            // template.
            foreach (var singleTag in EnumUtil.GetValues<GearTags>())
            {
                // Bitwise test for each value. For example, tags Attack|Speed produce two labels,
                // Attack and Speed.
                if ((tags & singleTag) != GearTags.None)
                {
                    var uiTag = tagInfo.tagPool.Get<UIGearTag>();
                    InitializeTag(uiTag, singleTag);
                }
            }
        }
    }

    #endregion

    #region Privatness

    public static partial class UIGearInfoTagExt
    {
        /// <summary>
        /// The None guard keeps an empty tag from getting a label with text and colours.
        /// </summary>
        private static void InitializeTag(UIGearTag uiTag, GearTags singleTag)
        {
            if (singleTag == GearTags.None)
            {
                return;
            }

            // The localization key is built from the enum name. For example, Attack gives the key
            // GearTag/Attack, so renaming an enum member also changes its key.
            uiTag.tagText?.SetText(new StringParamLoc($"GearTag/{singleTag}"));

            // Every back graphic of a label gets the same colour, and likewise every front
            // graphic.
            foreach (var g in uiTag.backGraphics)
            {
                g.SetColor(GetBackColor(singleTag));
            }

            foreach (var g in uiTag.frontGraphics)
            {
                g.SetColor(GetFrontColor(singleTag));
            }
        }

        /// <summary>
        /// Pale fill colour for each tag. Tags not listed fall back to white.
        /// </summary>
        private static Color GetBackColor(GearTags singleTag)
        {
            switch (singleTag)
            {
                case GearTags.Attack:
                    return new Color(0.788f, 0.895f, 1); //#C9E4FF
                case GearTags.Speed:
                    return new Color(1, 0.859f, 0.561f); //#FFDB8F
                case GearTags.Range:
                    return new Color(0.746f, 0.617f, 0.792f); //#BE9DCA
                case GearTags.Knockback:
                    return new Color(0.704f, 0.962f, 0.924f); //#b3f6ec
                case GearTags.Collect:
                    return new Color(1, 0.641f, 0.542f); //#FFA48A
                case GearTags.Capacity:
                    return new Color(1, 0.684f, 0.833f); //#FFAED5
                case GearTags.Combo:
                    return new Color(1, 0.703f, 0.727f); //#FFB3B9
                case GearTags.GainMore:
                    return new Color(0.749f, 0.925f, 0.597f); //#bfec98
                case GearTags.CalmDown:
                    return new Color(1, 0.793f, 0.722f); //#FFCAB8
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Foreground colour for each tag. It is darker than the fill for most tags, but white for
        /// Range, Collect, Capacity and any tag not listed.
        /// </summary>
        private static Color GetFrontColor(GearTags singleTag)
        {
            switch (singleTag)
            {
                case GearTags.Attack:
                    return new Color(0.356f, 0.528f, 0.755f); //#5B87C0
                case GearTags.Speed:
                    return new Color(0.915f, 0.464f, 0.108f); //#E9761B
                case GearTags.Range:
                    return Color.white;
                case GearTags.Knockback:
                    return new Color(0.297f, 0.583f, 0.623f); //#4C959F
                case GearTags.Collect:
                    return Color.white;
                case GearTags.Capacity:
                    return Color.white;
                case GearTags.Combo:
                    return new Color(0.613f, 0.240f, 0.240f); //#9C3D3D
                case GearTags.GainMore:
                    return new Color(0.355f, 0.670f, 0.319f); //#5bab51
                case GearTags.CalmDown:
                    return new Color(0.660f, 0.488f, 0.196f); //#a87d32
                default:
                    return Color.white;
            }
        }
    }

    #endregion

    #region Callbacks

    #endregion

    #region Helpers

    #endregion
}
