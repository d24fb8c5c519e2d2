/*
 * Extra-drop buff on usable items that pays gems. GetExtraDrops returns a single chest of
 * gemsPerDrop gems under the group id computed from the original items. The base gets an
 * 86400-second cooldown, and the tooltip shows chance as a percentage and totalDrop, which is
 * extraDropTimes times gemsPerDrop.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
    public abstract class BuffGemsUsageBase : BuffExtraTipsUsageBase
    {
        int totalDrop = 0;
        int gemsPerDrop = 5;

        public BuffGemsUsageBase(int extraDropTimes, int chance)
            :base(extraDropTimes, chance, 86400) 
        {
            // Field initializers run before the constructor body, so gemsPerDrop is already 5
            // here, and one extra drop shows a total of 5 gems.
            totalDrop = extraDropTimes * gemsPerDrop;

            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffGemsUsageBase);
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_X1", nameof(chance),
                DynamicTooltip.ValueMode.PERCENTAGE, 
                "_Y1", nameof(totalDrop)
            });
        }

        protected override void GetExtraDrops(List<Item> originalItems, out List<LootData.Chest> bonusRewards, out string groupId)
        {
            groupId = LootUtil.GetGroupId(originalItems);
            bonusRewards = new List<LootData.Chest>()
            {
                LootData.Chest.ChestGems(gemsPerDrop),
            };
        }
    }
}
