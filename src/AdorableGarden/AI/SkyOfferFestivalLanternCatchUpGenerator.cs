/*
 * Supplies the Lantern catch-up offer's prefabs. The base gets FestivalType.Lantern, and this
 * class returns the popup, icon and store background prefabs, all from festival/lantern/prefabs.
 */
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalLanternCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        /// <summary>
        /// Only the festival type goes to the base constructor; unlike the bear-skin generators, no
        /// template name is passed.
        /// </summary>
        public SkyOfferFestivalLanternCatchUpGenerator () : base (FestivalType.Lantern) {}

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "StoreOfferPopup_Festival_LanternCatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "FestivalOffer_Icon_LanternCatchUp");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/lantern/prefabs",
                                       "StoreOffer_BG_FestLantern_CatchUp");
        }
    }
}
