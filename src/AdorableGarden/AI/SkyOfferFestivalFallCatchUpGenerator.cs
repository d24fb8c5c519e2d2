/*
 * Supplies the Fall catch-up offer's prefabs. The base is constructed with FestivalType.Fall, and
 * this class overrides only the popup, icon and store background lookups under
 * festival/fall/prefabs.
 */
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalFallCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        /// <summary>
        /// Passes only the festival type; no template name is involved for catch-up offers.
        /// </summary>
        public SkyOfferFestivalFallCatchUpGenerator () : base (FestivalType.Fall) {}

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "StoreOfferPopup_Festival_FallCatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "FestivalOffer_Icon_FallCatchUp");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/fall/prefabs",
                                       "StoreOffer_BG_FestFall_CatchUp");
        }
    }
}
