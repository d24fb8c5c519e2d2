using System.Linq;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    public partial class BattlePassDef
    {
        /// <summary>
        /// Seasons that share grpFlags follow one another as one pass.
        /// </summary>
        public int grpFlags;
        /// <summary>
        /// The price of unlocking the next tier at once.
        /// </summary>
        public LootChest tierUnlockCost;
        /// <summary>
        /// What the elite pass gives on top of the premium rewards.
        /// </summary>
        public LootChest[] elitePassBonus = new LootChest[0];

        public string id => templateId;

        /// <summary>
        /// The reward tiers in use (see InitRewardTiers).
        /// </summary>
        public BattlePassRewardTier[] rewardTiers
        {
            get
            {
                if (_cachedRewardTiers == null)
                {
                    InitRewardTiers();
                }
                return _cachedRewardTiers ?? new BattlePassRewardTier[0];
            }
        }

        /// <summary>
        /// The season running now; null between seasons.
        /// </summary>
        public static BattlePassDef GetActive()
        {
            return All.FirstOrDefault(def => def.IsActive());
        }

        /// <summary>
        /// The last tier whose requirement the points reach; -1 below the first tier.
        /// </summary>
        public int GetRewardIndexByPoints(int points)
        {
            int index = -1;
            BattlePassRewardTier[] tiers = rewardTiers;
            while (index + 1 < tiers.Length && tiers[index + 1].req <= points)
            {
                index++;
            }
            return index;
        }
    }
}
