/*
 * Bear-skin offer generator fixed to the SummerFestival2023 festival type and the skin template
 * "SummerBearSkinTemplate", so its offer id is "SummerFestival2023_BearSkin". It names the offer
 * with the localized Skin_MamaBear.Summer string and loads its popup, store-offer and icon prefabs
 * from Resources under festival/summer/prefabs. The window, rewards and cost come from the base
 * class.
 */
using Miraren;
using I2.Loc;

namespace Miraren.AdorableGarden.AI {
    public class SkyOfferFestivalSummerBearSkinGenerator : SkyOfferFestivalBearSkinGenerator {
        public SkyOfferFestivalSummerBearSkinGenerator() : base("SummerBearSkinTemplate", AdorableGarden.Template.FestivalType.SummerFestival2023) {}
        protected override string GetOfferName() {
            return ScriptLocalization.Skin_MamaBear.Summer;
        }
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "StoreOfferPopup_Festival_SummerBearSkin" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "StoreOffer_BG_FestSummer_BearSkin" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/summer/prefabs", "FestivalOffer_Icon_SummerBearSkin" });
        }
    }
}
