/*
 * Catch-up offer generator fixed to the SummerFestival2023 festival type, so its purchases are
 * counted under "SummerFestival2023_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/summer/prefabs. The window, rewards, cost and
 * name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSummerCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalSummerCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.SummerFestival2023) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "StoreOfferPopup_Festival_SummerCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "FestivalOffer_Icon_SummerCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "StoreOffer_BG_FestSummer_CatchUp" });
        }
    }
}
