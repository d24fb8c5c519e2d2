/*
 * Fills a gear info panel's perk text. The primary effect is scaled by the gear's level. The
 * secondary effects are listed one by one, each in a pooled text entry formatted as a bulleted
 * line. The secondary pool is emptied on every call and hidden when the template has no secondary
 * effects.
 */
using Miraren;
using Miraren.View;
using TMPro;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.Util;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class UIGearInfoPerksExt
    {
    }

    #endregion

    #region Event Handles

    public static partial class UIGearInfoPerksExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, UIGearInfoPerks perksInfo)
        {
            GearTemplate template = perksInfo.GetGearTemplate();
            // With no gear instance, for example on a template-only panel, the primary effect is
            // described at level 0.
            int level = perksInfo.GetGear()?.lvl ?? 0;

            // show perk description.
            var desStr = GearUtil.GetGearPerkDescription(template.GetPrimaryEfx(level));
            perksInfo.primaryPerkText.SetText(desStr);

            // Releasing the pool first means that showing the panel again replaces the secondary
            // lines rather than adding to them.
            perksInfo.secondaryPerkTextPool.ReleaseAll();
            // A null array and an empty array are treated alike: both hide the secondary section.
            if (template.secondaryEfx != null && template.secondaryEfx.Length > 0)
            {
                perksInfo.secondaryPerkTextPool.gameObject.SetActive(true);
                foreach (var secondaryEfx in template.secondaryEfx)
                {
                    var secondaryText = perksInfo.secondaryPerkTextPool.Get<TMP_Text>();
                    desStr = GearUtil.GetGearPerkDescription(secondaryEfx);
                    // Secondary effects are described without the level. The TMP indent tag keeps
                    // wrapped lines aligned after the bullet, rather than under it.
                    secondaryText.SetText($@"• <indent=25px>{desStr}</indent>");
                }
            }
            else
            {
                perksInfo.secondaryPerkTextPool.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Privatness

    #endregion

    #region Callbacks

    #endregion

    #region Helpers

    #endregion
}
