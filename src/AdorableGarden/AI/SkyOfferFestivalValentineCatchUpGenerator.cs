/*
 * Catch-up offer generator fixed to the ValentineFestival festival type, so its purchases are
 * counted under "ValentineFestival_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/valentine/prefabs. The window, rewards, cost
 * and offer name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalValentineCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalValentineCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.ValentineFestival) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "StoreOfferPopup_Festival_ValentineCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "FestivalOffer_Icon_ValentineCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "StoreOffer_BG_FestValentine_CatchUp" });
        }
    }
}
