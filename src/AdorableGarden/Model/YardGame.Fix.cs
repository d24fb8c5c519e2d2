using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    public partial class YardGame
    {
        /// <summary>
        /// The garden beside the yard, whose gardeners visit it; set by whoever makes the yard.
        /// </summary>
        public GardenGame gardenGame;

        /// <summary>
        /// Adds to eligibleGardeners the unit template id of each gardener working on an opened floor of
        /// the garden, once each. Nothing is added while the yard has no garden.
        /// </summary>
        public void GetEligibleGardeners(List<string> eligibleGardeners)
        {
            if (gardenGame == null)
            {
                return;
            }
            foreach (Floor floor in gardenGame.floorManager.floors.Values)
            {
                if (floor.lvl < 0 || string.IsNullOrEmpty(floor.staffId) || floor.staffCount <= 0)
                {
                    continue;
                }
                if (!eligibleGardeners.Contains(floor.staffId))
                {
                    eligibleGardeners.Add(floor.staffId);
                }
            }
        }
    }
}
