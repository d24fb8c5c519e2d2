/*
 * Bear-skin offer generator fixed to the ValentineFestival festival type and the skin template
 * "ValentineBearSkinTemplate", so its offer id is "ValentineFestival_BearSkin". It names the offer
 * with the localized Skin_MamaBear.Valentine string and loads its popup, store-offer and icon
 * prefabs from Resources under festival/valentine/prefabs. The window, rewards and cost all come
 * from the base class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalValentineBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalValentineBearSkinGenerator() : base("ValentineBearSkinTemplate", AdorableGarden.Template.FestivalType.ValentineFestival) {}
        
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.Valentine;
        }
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "StoreOfferPopup_Festival_ValentineBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "StoreOffer_BG_FestValentine_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/valentine/prefabs", "FestivalOffer_Icon_ValentineBearSkin" });
        }
    }
}
