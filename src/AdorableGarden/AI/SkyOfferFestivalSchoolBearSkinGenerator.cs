/*
 * Bear-skin offer generator fixed to the SchoolFestival2023 festival type and the skin template
 * "SchoolBearSkinTemplate", so its offer id is "SchoolFestival2023_BearSkin". It names the offer
 * with the localized Skin_MamaBear.School string and loads its popup, store-offer and icon prefabs
 * from Resources under festival/school/prefabs. The window, rewards and cost come from the base
 * class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSchoolBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalSchoolBearSkinGenerator() : base("SchoolBearSkinTemplate", AdorableGarden.Template.FestivalType.SchoolFestival2023) {}
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.School;
        }
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "StoreOfferPopup_Festival_SchoolBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "StoreOffer_BG_FestSchool_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/school/prefabs", "FestivalOffer_Icon_SchoolBearSkin" });
        }
    }
}
