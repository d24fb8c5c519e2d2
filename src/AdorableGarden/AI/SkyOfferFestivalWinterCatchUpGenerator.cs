/*
 * Catch-up offer generator fixed to the WinterFestival2023 festival type, so its purchases are
 * counted under "WinterFestival2023_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/winter/prefabs. The window, rewards, cost and
 * name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalWinterCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalWinterCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.WinterFestival2023) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "StoreOfferPopup_Festival_WinterCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "FestivalOffer_Icon_WinterCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "StoreOffer_BG_FestWinter_CatchUp" });
        }
    }
}
