/*
 * Bear-skin offer generator fixed to the SpringFestival festival type and the skin template
 * "SpringBearSkinTemplate", so its offer id is "SpringFestival_BearSkin". It names the offer with
 * the localized Skin_MamaBear.Spring string and loads its popup, store-offer and icon prefabs from
 * Resources under festival/spring/prefabs. The window, rewards and cost come from the base class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSpringBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalSpringBearSkinGenerator() : base("SpringBearSkinTemplate", AdorableGarden.Template.FestivalType.SpringFestival) {}
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.Spring;
        }
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "StoreOfferPopup_Festival_SpringBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "StoreOffer_BG_FestSpring_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spring/prefabs", "FestivalOffer_Icon_SpringBearSkin" });
        }
    }
}
