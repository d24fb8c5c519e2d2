/*
 * Prices a neighbor perk upgrade from a given level in gems, returning null for a negative level
 * or one at or past the last bonus entry.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    public static class NeighborPerkTemplateExt
    {


        public static LootChest GetCostToLvl(NeighborPerkTemplate neighborPerkTemplate, int lvl)
        {
            if (lvl < 0) { return null; }
            if (lvl >= neighborPerkTemplate.bonusByLvl.Length-1) { return null; } // Max Level

            int totalGems = 10;
            for (int i = 0; i < lvl; i++)
            {
                // Each pass adds (lvl/2)*10+10, so lvl 3 adds 20 three times for a total of 10 +
                // 60 = 70 gems.
                int increment = (lvl / 2) * 10 + 10;
                totalGems += increment;
                
            }

            return LootChest.ChestGems(totalGems);
        }

      
    }
}
