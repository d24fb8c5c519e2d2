/*
 * Bear-skin offer generator fixed to the WinterFestival2023 festival type and the skin template
 * "WinterBearSkinTemplate", so its offer id is "WinterFestival2023_BearSkin". It names the offer
 * with the localized Skin_MamaBear.Winter string and loads its popup, store-offer and icon prefabs
 * from Resources under festival/winter/prefabs. The window, rewards and cost come from the base
 * class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalWinterBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalWinterBearSkinGenerator() : base("WinterBearSkinTemplate", AdorableGarden.Template.FestivalType.WinterFestival2023) {}
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.Winter;
        }
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "StoreOfferPopup_Festival_WinterBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "StoreOffer_BG_FestWinter_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/winter/prefabs", "FestivalOffer_Icon_WinterBearSkin" });
        }
    }
}
