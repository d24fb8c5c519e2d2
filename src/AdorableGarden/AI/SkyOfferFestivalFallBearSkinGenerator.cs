/*
 * Configures the Fall version of the festival bear-skin offer. The base gets the
 * "FallBearSkinTemplate" template name and FestivalType.Fall. This class adds the localized name
 * and three prefabs, all loaded from festival/fall/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalFallBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalFallBearSkinGenerator () :
                base ("FallBearSkinTemplate", FestivalType.Fall) {}

        /// <summary>
        /// Returns the Fall entry of the Skin_MamaBear localization group, so the shown name
        /// follows the active language.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.Fall;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "StoreOfferPopup_Festival_FallBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "StoreOffer_BG_FestFall_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "FestivalOffer_Icon_FallBearSkin");
        }
    }
}
