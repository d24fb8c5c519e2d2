/*
 * Sets up one decor tag label: its text comes from a localization key built from the tag's name,
 * and its back and front graphics are tinted with a color pair for that tag. Unknown leaves the
 * label untouched. Tags without a case in the color switches fall back to white for both colors.
 */
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorTagExt
    {
        public static void Initialize(UIHouseDecorTag uiTag, HouseDecorTags singleTag)
        {
            if (singleTag == HouseDecorTags.Unknown)
            {
                return;
            }

            // The key is built from the enum member's name, so renaming a member changes the
            // localization key it looks up.
            uiTag.tagText?.SetText(
                new StringParamLoc($"HouseDecorTag/{singleTag}"));

            // Every graphic in a list gets the same color, and the color lookup runs again for
            // each graphic.
            foreach (UnityEngine.UI.Graphic graphic in uiTag.backGraphics)
            {
                graphic.SetColor(GetBackColor(singleTag));
            }

            foreach (UnityEngine.UI.Graphic graphic in uiTag.frontGraphics)
            {
                graphic.SetColor(GetFrontColor(singleTag));
            }
        }


        /// <summary>
        /// Colors are RGB values in the 0 to 1 range, with alpha defaulting to 1.
        /// </summary>
        private static Color GetBackColor(HouseDecorTags singleTag)
        {
            switch (singleTag)
            {
                case HouseDecorTags.Dokdo:
                    return new Color(1f, 0.859f, 0.561f);
                case HouseDecorTags.Train:
                    return new Color(0.788f, 0.895f, 1f);
                case HouseDecorTags.Sky:
                    return new Color(0.746f, 0.617f, 0.792f);
                case HouseDecorTags.Ocean:
                    return new Color(0.704f, 0.962f, 0.924f);
                case HouseDecorTags.Shiny:
                    return new Color(1f, 0.641f, 0.542f);
                case HouseDecorTags.Unpredictable:
                    return new Color(0.877f, 0.5f, 0.677f);
                case HouseDecorTags.Forest:
                    return new Color(0.749f, 0.925f, 0.597f);
                case HouseDecorTags.Ember:
                    return new Color(1f, 0.793f, 0.722f);

                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Sky, Shiny and Unpredictable pair a tinted back color with a white front.
        /// </summary>
        private static Color GetFrontColor(HouseDecorTags singleTag)
        {
            switch (singleTag)
            {
                case HouseDecorTags.Dokdo:
                    return new Color(0.915f, 0.464f, 0.108f);
                case HouseDecorTags.Train:
                    return new Color(0.356f, 0.528f, 0.755f);
                case HouseDecorTags.Sky:
                    return Color.white;
                case HouseDecorTags.Ocean:
                    return new Color(0.297f, 0.583f, 0.623f);
                case HouseDecorTags.Shiny:
                    return Color.white;
                case HouseDecorTags.Unpredictable:
                    return Color.white;
                case HouseDecorTags.Forest:
                    return new Color(0.355f, 0.67f, 0.319f);
                case HouseDecorTags.Ember:
                    return new Color(0.66f, 0.488f, 0.196f);

                default:
                    return Color.white;
            }
        }
    }
}
