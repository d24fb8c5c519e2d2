/*
 * Catch-up offer generator fixed to the SpringFestival festival type, so its purchases are counted
 * under "SpringFestival_CatchUp". It overrides only the popup, icon and store-offer prefabs, each
 * loaded from Resources under festival/spring/prefabs. The window, rewards, cost and name come
 * from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSpringCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalSpringCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.SpringFestival) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "StoreOfferPopup_Festival_SpringCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "FestivalOffer_Icon_SpringCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "StoreOffer_BG_FestSpring_CatchUp" });
        }
    }
}
