/*
 * Offer generator that passes "GardenCoffeeShop04Template", 2, "IAPCoffeeshopBHouseTemplate" and
 * "Offer/Milestone/Coffeeshop/D" to SkyOfferGardenGenerator. The offer is paid through a store
 * purchase whose iOS and Android product ids come from the store template's greenhouse_6 entry.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM0S3BGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM0S3BGenerator() : base("GardenCoffeeShop04Template", 2, "IAPCoffeeshopBHouseTemplate", "Offer/Milestone/Coffeeshop/D") {}
        public override LootChest GetOfferCost() {
            var iapProduct = SkyStoreTemplate.GetTemplate().greenhouse_6;
            return LootChest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid);
        }
    }
}
