/*
 * Sets one perk row's description, then switches icons, panel, text color and background between
 * the active and inactive looks. Both branches set all five elements, so a reused cell never keeps
 * the look of its earlier state.
 */
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceSetBonusCellExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceSetBonusCell cell, string eventId, RacePerkDef perkDef, bool isActive)
        {
            cell.descText.SetText(perkDef.GetDescription(), true);
            if (isActive)
            {
                cell.lockIcon.SetActive(false);
                cell.unlockIcon.SetActive(true);
                cell.descText.SetColor(cell.activeTextColor);
                cell.activePanel.SetActive(true);
                cell.bgImage.SetColor(cell.activeColor);
            }
            else
            {
                cell.lockIcon.SetActive(true);
                cell.unlockIcon.SetActive(false);
                cell.descText.SetColor(cell.inactiveTextColor);
                cell.activePanel.SetActive(false);
                cell.bgImage.SetColor(cell.inactiveColor);
            }
        }
    }
}
