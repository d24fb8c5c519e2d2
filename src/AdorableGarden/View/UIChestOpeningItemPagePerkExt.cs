/*
 * Fills the perk item page shown during chest opening with the chest's perk description and icon,
 * both from PerkUtil; the description text is optional and is skipped when absent.
 */
using UnityEngine;
using UnityEngine.Events;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIChestOpeningItemPagePerkExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIChestOpeningItemPagePerk itemPage)
        {
            var chest = itemPage.Chest;
            itemPage.perkDesc?.SetText((string)PerkUtil.GetPerkDescription(chest));
            itemPage.perkIcon.SetAndUpdateSprite(PerkUtil.GetPerkIconSprite(itemPage.Chest));
        }
    }
}
