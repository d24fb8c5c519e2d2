/*
 * Configures the New Year version of the festival bear-skin offer. The base gets
 * "NewYearBearSkinTemplate" and FestivalType.NewYear, and this class adds the localized name and
 * three prefabs, all from festival/newyear/prefabs.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalNewYearBearSkinGenerator : SkyOfferFestivalBearSkinGenerator
    {
        public SkyOfferFestivalNewYearBearSkinGenerator () :
                base ("NewYearBearSkinTemplate", FestivalType.NewYear) {}

        /// <summary>
        /// Returns the NewYear entry of Skin_MamaBear, so the offer name is resolved in the active
        /// language.
        /// </summary>
        protected override string GetOfferName ()
        {
            return I2.Loc.ScriptLocalization.Skin_MamaBear.NewYear;
        }

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/newyear/prefabs",
                                       "StoreOfferPopup_Festival_NewYearBearSkin");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/newyear/prefabs",
                                       "StoreOffer_BG_FestNewYear_BearSkin");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/newyear/prefabs",
                                       "FestivalOffer_Icon_NewYearBearSkin");
        }
    }
}
