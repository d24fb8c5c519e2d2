/*
 * Bear-skin offer generator fixed to the SpookyFestival2023 festival type and the skin template
 * "SpookyBearSkinTemplate", so its offer id is "SpookyFestival2023_BearSkin". It names the offer
 * with the localized Skin_MamaBear.Spooky string and loads its popup, store-offer and icon prefabs
 * from Resources under festival/spooky/prefabs. The window, rewards and cost come from the base
 * class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSpookyBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalSpookyBearSkinGenerator() : base("SpookyBearSkinTemplate", AdorableGarden.Template.FestivalType.SpookyFestival2023) {}
        
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.Spooky;
        }
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "StoreOfferPopup_Festival_SpookyBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "StoreOffer_BG_FestSpooky_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/spooky/prefabs", "FestivalOffer_Icon_SpookyBearSkin" });
        }
    }
}
