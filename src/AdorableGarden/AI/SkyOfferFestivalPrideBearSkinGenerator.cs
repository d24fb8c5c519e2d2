/*
 * Configures the Pride version of the festival bear-skin offer. The base receives
 * "PrideBearSkinTemplate" and FestivalType.Pride, and this class supplies the localized offer name
 * and three prefabs from festival/pride/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalPrideBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalPrideBearSkinGenerator () :
                base ("PrideBearSkinTemplate", FestivalType.Pride) {}

        /// <summary>
        /// The name comes from the Pride entry of the Skin_MamaBear localization group rather than
        /// a fixed string, so it follows the active language.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.Pride;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/pride/prefabs",
                                       "StoreOfferPopup_Festival_PrideBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/pride/prefabs",
                                       "StoreOffer_BG_FestPride_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/pride/prefabs",
                                       "FestivalOffer_Icon_PrideBearSkin");
        }
    }
}
