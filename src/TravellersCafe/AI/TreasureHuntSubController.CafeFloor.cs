using System.Collections.Generic;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    public partial class TreasureHuntSubController
    {
        /// <summary>
        /// Digs one spot of the current map (TreasureHuntMapController.DigSpot).
        /// </summary>
        public TreasureHuntDigResult DigTreasureHuntMap(int digSpotInstanceId) => TreasureHuntMapController.DigSpot(context, digSpotInstanceId);

        /// <summary>
        /// Shows what the spots not dug yet were hiding; they are claimed with ClaimAllRevealedLoot.
        /// </summary>
        public IEnumerable<int> RevealTreasureHuntMap() => TreasureHuntMapController.RevealAllLoot(context);

        public List<TreasureHuntDigResult> ClaimAllRevealedLoot() => TreasureHuntMapController.ClaimAllRevealedLoot(context);
    }
}
