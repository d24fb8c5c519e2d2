namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// One option of a choice: the rewards it grants and what it costs (a null cost is free). An
    /// option with several rewards and several costs pairs them by index.
    /// </summary>
    public partial class LootChoice
    {
        public LootChest[] rewards;
        public LootChest[] costOptions;
        public SkyAssetPrefab rewardPrefab;

        public LootChoice(LootChest[] rewards, LootChest[] costOptions = null, SkyAssetPrefab rewardPrefab = null)
        {
            this.rewards = rewards ?? new LootChest[0];
            this.costOptions = costOptions;
            this.rewardPrefab = rewardPrefab;
        }

        public LootChoice(LootChest reward, LootChest[] costOptions) : this(new[] { reward }, costOptions)
        {
        }

        public LootChoice(LootChest reward, LootChest cost = null) : this(new[] { reward }, cost == null ? null : new[] { cost })
        {
        }

        public int GetRewardCount()
        {
            return rewards.Length;
        }

        public LootChest GetReward(int index)
        {
            return rewards[index];
        }

        public int GetCostCount()
        {
            return costOptions?.Length ?? 0;
        }

        public LootChest GetCost(int index)
        {
            return costOptions[index];
        }
    }
}
