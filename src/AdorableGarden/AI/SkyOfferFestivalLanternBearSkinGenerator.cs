/*
 * Configures the Lantern version of the festival bear-skin offer. The base receives
 * "LanternBearSkinTemplate" and FestivalType.Lantern, and this class supplies the localized offer
 * name plus three prefabs from festival/lantern/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalLanternBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalLanternBearSkinGenerator () :
                base ("LanternBearSkinTemplate", FestivalType.Lantern) {}

        /// <summary>
        /// The name comes from the Lantern entry of Skin_MamaBear and is resolved in the active
        /// language rather than hard-coded.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.Lantern;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "StoreOfferPopup_Festival_LanternBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "StoreOffer_BG_FestLantern_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "FestivalOffer_Icon_LanternBearSkin");
        }
    }
}
