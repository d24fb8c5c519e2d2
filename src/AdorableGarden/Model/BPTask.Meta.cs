using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    public partial class BPTask
    {
        /// <summary>
        /// Progress so far; the task is done at target.
        /// </summary>
        public int count;
        public int target;
        public LootChest[] rewards;
        public bool isRewardClaimed;
    }
}
