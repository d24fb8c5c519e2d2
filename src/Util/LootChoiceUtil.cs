using Miraren.AdorableGarden.Loot;

namespace Miraren.Util
{
    public static class LootChoiceUtil
    {
        /// <summary>
        /// Returns the first reward of the given spec type, or null if none.
        /// </summary>
        /// <param name="lootChoice"></param>
        /// <param name="specType"></param>
        /// <returns></returns>
        public static LootChest GetRewardByType(this LootChoice lootChoice, SpecType specType)
        {
            // Checks rewards in index order and returns the first match. Returns null when there
            // are no rewards.
            int count = lootChoice.GetRewardCount();
            for (int i = 0; i < count; ++i)
            {
                var reward = lootChoice.GetReward(i);

                if(reward.specType == specType)
                {
                    return reward;
                }
            }

            return null;
        }
    }
}
