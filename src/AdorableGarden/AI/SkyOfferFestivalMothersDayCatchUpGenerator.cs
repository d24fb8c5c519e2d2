/*
 * Supplies the Mother's Day catch-up offer's prefabs. The base is built with
 * FestivalType.MothersDay, and this class overrides only the popup, icon and store background
 * lookups under festival/mothersday/prefabs.
 */
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalMothersDayCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        /// <summary>
        /// Passes just the festival type upward, with no template name, unlike the bear-skin
        /// generators.
        /// </summary>
        public SkyOfferFestivalMothersDayCatchUpGenerator () : base (FestivalType.MothersDay) {}

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "StoreOfferPopup_Festival_MothersDayCatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "FestivalOffer_Icon_MothersDayCatchUp");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/mothersday/prefabs",
                                       "StoreOffer_BG_FestMothersDay_CatchUp");
        }
    }
}
