/*
 * Supplies the New Year catch-up offer's prefabs. The base receives FestivalType.NewYear, and this
 * class returns the popup, icon and store background prefabs, all in festival/newyear/prefabs.
 */
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalNewYearCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        /// <summary>
        /// Only the festival type is given to the base; no template name is passed for catch-up
        /// offers.
        /// </summary>
        public SkyOfferFestivalNewYearCatchUpGenerator () :
                base (FestivalType.NewYear) {}

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/newyear/prefabs",
                                       "StoreOfferPopup_Festival_NewYearCatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/newyear/prefabs",
                                       "FestivalOffer_Icon_NewYearCatchUp");
        }
        
        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab(AssetLoadType.Sky, "festival/newyear/prefabs",
                "StoreOffer_BG_FestNewYear_CatchUp");
        }
    }
}
