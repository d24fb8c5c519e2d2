/*
 * Offer generator that passes "GardenFarm03Template", 2, "GemsFarmBHouseTemplate" and
 * "Offer/Milestone/Farm/B" to SkyOfferGardenGenerator. Its only override prices the offer at 300
 * gems.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM1S2BGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM1S2BGenerator() : base("GardenFarm03Template", 2, "GemsFarmBHouseTemplate", "Offer/Milestone/Farm/B") {}
        public override LootChest GetOfferCost() {
            return LootChest.ChestGems(300);
        }
    }
}
