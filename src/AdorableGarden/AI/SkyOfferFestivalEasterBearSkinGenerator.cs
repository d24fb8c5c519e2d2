/*
 * Configures the Easter version of the festival bear-skin offer. The base receives the
 * "EasterBearSkinTemplate" template name and FestivalType.Easter. This class only supplies the
 * localized offer name and three prefabs, all from festival/easter/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalEasterBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalEasterBearSkinGenerator () :
                base ("EasterBearSkinTemplate", FestivalType.Easter) {}

        /// <summary>
        /// The name is read from the Skin_MamaBear localization group, so it follows the active
        /// language rather than a fixed string.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.Easter;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "StoreOfferPopup_Festival_EasterBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "StoreOffer_BG_FestEaster_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "FestivalOffer_Icon_EasterBearSkin");
        }
    }
}
