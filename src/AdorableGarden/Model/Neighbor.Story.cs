using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    public partial class Neighbor
    {
        public long neighborId;
        /// <summary>
        /// What inviting the couple costs; null when the invite is free.
        /// </summary>
        public LootChest cost;

        /// <summary>
        /// The sum of the levels of the gear both neighbours wear.
        /// </summary>
        public int GetTotalGearLevelDisplay()
        {
            int total = 0;
            foreach (Avatar avatar in new[] { neighbor01, neighbor02 })
            {
                if (avatar is NeighborAvatar neighborAvatar)
                {
                    foreach (Gear gear in neighborAvatar.gears)
                    {
                        total += gear.lvl;
                    }
                }
            }
            return total;
        }
    }
}
