/*
 * Fills the battle pass item page shown during chest opening: the name is chosen by the chest's
 * drop level, and the description names battle pass points.
 */
using UnityEngine;
using UnityEngine.Events;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIChestOpeningItemPageBattlePassExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageBattlePass itemPage)
        {
            // Name
            if (itemPage.Chest.dropLvl > 1)
            {
                // Any drop level above 1 uses the high name; a level of 1, 0 or below uses the low
                // name.
                itemPage.nameText.SetText(I2.Loc.ScriptLocalization.BattlePass.NameHigh);
            }
            else
            {
                itemPage.nameText.SetText(I2.Loc.ScriptLocalization.BattlePass.NameLow);
            }

            // Desc
            itemPage.descText.SetText((string)(new StringParamLoc(I2.Loc.ScriptLocalization.BattlePass.UnlockedDesc, I2.Loc.ScriptLocalization.SpecType.BattlePassPts)));
        }
    }
}
