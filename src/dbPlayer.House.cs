using Miraren.AdorableGarden.Loot;

namespace Miraren
{
    public partial class MetaSaveGame
    {
        /// <summary>
        /// The reward of the last yard prestige, kept in the save until it is shown.
        /// </summary>
        public LootChest[] cachedYardPrestigeReward;
    }
}
