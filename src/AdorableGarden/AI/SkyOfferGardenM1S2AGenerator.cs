/*
 * Offer generator that passes "GardenFarm03Template", 1, "GemsFarmAHouseTemplate" and
 * "Offer/Milestone/Farm/A" to SkyOfferGardenGenerator. Its only override prices the offer at 300
 * gems.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM1S2AGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM1S2AGenerator() : base("GardenFarm03Template", 1, "GemsFarmAHouseTemplate", "Offer/Milestone/Farm/A") {}
        public override LootChest GetOfferCost() {
            return LootChest.ChestGems(300);
        }
    }
}
