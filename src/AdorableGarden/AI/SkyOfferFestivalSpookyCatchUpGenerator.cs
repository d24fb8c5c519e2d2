/*
 * Catch-up offer generator fixed to the SpookyFestival2023 festival type, so its purchases are
 * counted under "SpookyFestival2023_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/spooky/prefabs. The window, rewards, cost and
 * name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSpookyCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalSpookyCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.SpookyFestival2023) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "StoreOfferPopup_Festival_SpookyCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "FestivalOffer_Icon_SpookyCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "StoreOffer_BG_FestSpooky_CatchUp" });
        }
    }
}
