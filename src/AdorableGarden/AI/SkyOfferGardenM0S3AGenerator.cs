/*
 * Offer generator that passes "GardenCoffeeShop04Template", 1, "IAPCoffeeshopAHouseTemplate" and
 * "Offer/Milestone/Coffeeshop/C" to SkyOfferGardenGenerator. The offer is paid through a store
 * purchase whose iOS and Android product ids come from the store template's greenhouse_8 entry.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM0S3AGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM0S3AGenerator() : base("GardenCoffeeShop04Template", 1, "IAPCoffeeshopAHouseTemplate", "Offer/Milestone/Coffeeshop/C") {}
        public override LootChest GetOfferCost() {
            var iapProduct = SkyStoreTemplate.GetTemplate().greenhouse_8;
            return LootChest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid);
        }
    }
}
