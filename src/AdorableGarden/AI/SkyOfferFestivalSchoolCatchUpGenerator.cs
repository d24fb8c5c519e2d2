/*
 * Catch-up offer generator fixed to the SchoolFestival2023 festival type, so its purchases are
 * counted under "SchoolFestival2023_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/school/prefabs. The window, rewards, cost and
 * name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;


namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSchoolCatchUpGenerator : SkyOfferFestivalCatchUpGenerator {
        public SkyOfferFestivalSchoolCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.SchoolFestival2023) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "StoreOfferPopup_Festival_SchoolCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "FestivalOffer_Icon_SchoolCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "StoreOffer_BG_FestSchool_CatchUp" });
        }
    }
}
