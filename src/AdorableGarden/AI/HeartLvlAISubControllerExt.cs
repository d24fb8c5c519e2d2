/*
 * Raises the heart level by one after charging the hearts that step costs, and returns what the
 * new level unlocks.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class HeartLvlAISubControllerExt
    {
        /// <summary>
        /// Prices the next level from the current one and throws before spending anything if the
        /// player can't pay. For example, at lvl 3 it charges GetHeartsToNextLvl(3) hearts,
        /// collects GetPerkAtLvl(4) and sets lvl 4. The returned array holds exactly that one
        /// unlock.
        /// </summary>
        public static LootChest[] ConsumeCostAndLvlUp(HeartLvlAISubController controller, GardenLogicContext context)
        {
            int lvl = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartLvl);
            HeartLvlTemplate heartLvlTemplate = HeartLvlTemplate.GetHeartLvlTemplate();
            int heartsToNextLvl = heartLvlTemplate.GetHeartsToNextLvl(lvl);
            LootChest cost = LootChest.ChestHeart(new IdleNum(heartsToNextLvl));

            if (!context.Game.IsHaveEnough(cost))
            {
                throw new UnityException("[HeartLvlAISubControllerExt].ConsumeCostAndLvlUp Insufficient Hearts: " + heartsToNextLvl);
            }

            List<LootChest> resultingUnlocks = new List<LootChest>();

            // The unlock is looked up before the cost is spent or the new level is written, using
            // lvl + 1 from the level read at the start.
            LootChest unlock = heartLvlTemplate.GetPerkAtLvl(lvl + 1);
            resultingUnlocks.Add(unlock);
  
            // The hearts are spent, tagged HEART_UPGRADE, before the new level is set.
            context.Game.ConsumeCost(cost, AnalyticsSource.HEART_UPGRADE, null);
            context.Game.SetHeartLvl(lvl + 1);


            SkyDebug.Log($"[HeartLvlAISubControllerExt].ConsumeCostAndLvlUp Levelled to {lvl + 1} with perk: {unlock}");

            return resultingUnlocks.ToArray();
        }
    }
}
