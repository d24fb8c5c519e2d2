/*
 * Offer generator that passes "GardenFarm04Template", 1, "IAPFarmAHouseTemplate" and
 * "Offer/Milestone/Farm/C" to SkyOfferGardenGenerator. The offer is paid through a store purchase
 * whose iOS and Android product ids come from the store template's greenhouse_9 entry.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM1S3AGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM1S3AGenerator() : base("GardenFarm04Template", 1, "IAPFarmAHouseTemplate", "Offer/Milestone/Farm/C") {}
        public override LootChest GetOfferCost() {
            var iapProduct = (SkyStoreTemplate.GetTemplate()).greenhouse_9;
            return LootChest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid);
        }
    }
}
