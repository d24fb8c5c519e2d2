using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A race's rewards by final rank, registered under its reward type.
    /// </summary>
    public class RaceRewardDef : TemplateBase<RaceRewardDef>
    {
        /// <summary>
        /// Ordered by minRank, best ranks first.
        /// </summary>
        public RaceRewardTier[] tiers;

        public static RaceRewardDef GetByType(string rewardType)
        {
            return Find(rewardType);
        }

        /// <summary>
        /// The tier of the lowest minRank that the 0-based rank has reached.
        /// </summary>
        public RaceRewardTier GetRewardTierByRank(int rank)
        {
            return tiers.LastOrDefault(tier => tier.minRank <= rank) ?? tiers[0];
        }
    }

    /// <summary>
    /// The rewards for ranks from minRank down to the next tier.
    /// </summary>
    public partial class RaceRewardTier
    {
        public int minRank;
        public LootChest reward1;
        public LootChest reward2;

        public IEnumerable<LootChest> GetRewards()
        {
            return new[] { reward1, reward2, reward3 }.Where(reward => reward != null);
        }
    }
}
