/*
 * Shows a colored category tag for staff units. It hides the tag panel for any other unit and for
 * a staff unit whose category is None.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIUnitInfoTagExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIUnitInfoTag infoTag)
        {
            var unitTemplate = infoTag.GetUnitTemplate() as StaffUnitTemplate;
            if (unitTemplate == null) {
                infoTag.panel.SetActive(false);
                return;
            }

            infoTag.panel.SetActive(true);

            var category = unitTemplate.category;
            if (category == StaffCategory.None) {
                infoTag.panel.SetActive(false);
                return;
            }

            // The tag text is localized under the key StaffCategory/ followed by the enum name,
            // for example StaffCategory/Chef.
            infoTag.tagText.SetText(new StringParamLoc($"StaffCategory/{category}"));

            var backColor = GetBackColor(category);
            infoTag.bgGraphic.SetColor(backColor);
        }

        private static Color GetBackColor(StaffCategory singleTag)
        {
            // Chef, Painter and Musician get fixed background colors, written as 0 to 1 channels
            // with their 0 to 255 values beside them. Any other category falls back to white.
            switch (singleTag) {
                case StaffCategory.Chef:
                    return new Color(0.459f, 0.562f, 0.753f); // (117, 143, 192)
                case StaffCategory.Painter:
                    return new Color(0.753f, 0.459f, 0.673f); // (192, 117, 172)
                case StaffCategory.Musician:
                    return new Color(0.915f, 0.629f, 0.298f); // (233, 160, 76)
                default:
                    return Color.white;
            }
        }
    }
}
