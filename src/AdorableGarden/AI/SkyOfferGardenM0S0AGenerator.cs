/*
 * Starter offer generator built on SkyOfferGardenGenerator. It passes the base four values: the
 * garden template "GardenCoffeeShop01Template", the number 1, the house template
 * "AptBlueHouseTemplate" and the key "Offer/Perma/Starter". It sells a bundle of outfit shards,
 * gems, honey and skip-ad tickets for the store template's starterPack cost. It also supplies its
 * own popup, icon and store-offer prefabs from Resources and turns on the display of the bought
 * items.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferGardenM0S0AGenerator : SkyOfferGardenGenerator {
        public SkyOfferGardenM0S0AGenerator() : base("GardenCoffeeShop01Template", 1, "AptBlueHouseTemplate", "Offer/Perma/Starter") {}
        protected override LootChest[] GetItemsToBuy(string premiumHouseTemplateId) {
            // The shard count comes from GetShardsToNextLvl on the HdFoxOutfitTemplate template at
            // the moment the items are built, so it is not a fixed number in this file.
            var outfitShardsAmount = OutfitTemplate.GetById("HdFoxOutfitTemplate").GetShardsToNextLvl();
            return new LootChest[]{
                LootChest.ChestOutfitShard("HdFoxOutfitTemplate", outfitShardsAmount),
                LootChest.ChestGems(520),
                LootChest.ChestHoney(400),
                LootChest.ChestSkipAdTix(30),
            };
        }

        public override float GetOfferValue() {
            return 5;
        }

        public override LootChest GetOfferCost() {
            return SkyStoreTemplate.GetTemplate().starterPack.ToLootChest();
        }

        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "meta/store/offers/limitedtime/starter/prefabs", "StoreOfferPopup_Starter" });
        }
        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "meta/store/offers/limitedtime/starter/prefabs", "StoreOffer_Icon_Starter" });
        }
        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "meta/store/offers/limitedtime/starter/prefabs", "StoreOffer_BG_Starter" });
        }
        public override bool IsShowBuyItems() {
            return true;
        }
    }
}
