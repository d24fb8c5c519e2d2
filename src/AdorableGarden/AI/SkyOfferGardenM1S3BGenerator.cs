/*
 * Offer generator that passes "GardenFarm04Template", 2, "IAPFarmBHouseTemplate" and
 * "Offer/Milestone/Farm/D" to SkyOfferGardenGenerator. The offer is paid through a store purchase
 * whose iOS and Android product ids come from the store template's greenhouse_8 entry.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM1S3BGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM1S3BGenerator() : base("GardenFarm04Template", 2, "IAPFarmBHouseTemplate", "Offer/Milestone/Farm/D") {}
        public override LootChest GetOfferCost() {
            var iapProduct = (SkyStoreTemplate.GetTemplate()).greenhouse_8;
            return LootChest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid);
        }
    }
}
