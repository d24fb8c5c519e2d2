/*
 * Offer generator that passes "GardenCoffeeShop03Template", 2, "GemsCoffeeshopBHouseTemplate" and
 * "Offer/Milestone/Coffeeshop/B" to SkyOfferGardenGenerator. Its only override prices the offer at
 * 400 gems.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM0S2BGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM0S2BGenerator() : base("GardenCoffeeShop03Template", 2, "GemsCoffeeshopBHouseTemplate", "Offer/Milestone/Coffeeshop/B") {}
        public override LootChest GetOfferCost() {
            return LootChest.ChestGems(400);
        }
    }
}
