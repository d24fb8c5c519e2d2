/*
 * Configures the Mother's Day version of the festival bear-skin offer. The base receives
 * "MothersDayBearSkinTemplate" and FestivalType.MothersDay, and this class supplies the localized
 * name and three prefabs from festival/mothersday/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalMothersDayBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalMothersDayBearSkinGenerator () :
                base ("MothersDayBearSkinTemplate", FestivalType.MothersDay) {}

        /// <summary>
        /// Reads the MothersDay entry of the Skin_MamaBear localization group, so the displayed
        /// name changes with the active language.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.MothersDay;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "StoreOfferPopup_Festival_MothersDayBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "StoreOffer_BG_FestMothersDay_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "FestivalOffer_Icon_MothersDayBearSkin");
        }
    }
}
