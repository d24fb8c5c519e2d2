/*
 * Extra-drop buff on usable items that pays an ad-skip ticket. GetExtraDrops returns one chest
 * holding a single ticket under the group id computed from the original items. The base gets an
 * 86400-second cooldown, and the tooltip shows chance as a percentage and extraDropTimes as the
 * count.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
    public abstract class BuffSkipAdsTixUsageBase : BuffExtraTipsUsageBase
    {
        public BuffSkipAdsTixUsageBase(int extraDropTimes, int chance)
            :base(extraDropTimes, chance, 86400) 
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffSkipAdsTixUsageBase);            
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_X1", nameof(chance), DynamicTooltip.ValueMode.PERCENTAGE,
                "_Y1", nameof(extraDropTimes)
            });
        }

        protected override void GetExtraDrops(List<Item> originalItems, out List<LootData.Chest> bonusRewards, out string groupId)
        {
            groupId = LootUtil.GetGroupId(originalItems);
            bonusRewards = new List<LootData.Chest>()
            {
                LootData.Chest.ChestAdSkipTix(1),
            };
        }
    }
}
