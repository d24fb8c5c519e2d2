using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    public partial class RaceRewardTier
    {
        /// <summary>
        /// A third reward of the tier, which the leaderboard cell shows after the other two.
        /// </summary>
        public LootChest reward3;
    }
}
