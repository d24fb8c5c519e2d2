/*
 * Offer generator that passes "GardenCoffeeShop03Template", 1, "GemsCoffeeshopAHouseTemplate" and
 * "Offer/Milestone/Coffeeshop/A" to SkyOfferGardenGenerator. Its only override prices the offer at
 * 230 gems.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM0S2AGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM0S2AGenerator() : base("GardenCoffeeShop03Template", 1, "GemsCoffeeshopAHouseTemplate", "Offer/Milestone/Coffeeshop/A") {}
        public override LootChest GetOfferCost() {
            return LootChest.ChestGems(230);
        }
    }
}
