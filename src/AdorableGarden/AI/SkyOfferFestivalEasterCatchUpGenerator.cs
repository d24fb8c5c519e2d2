/*
 * Supplies the Easter catch-up offer's presentation. The base is given FestivalType.Easter, and
 * this class overrides only the popup, icon and store background prefab lookups, all in
 * festival/easter/prefabs.
 */
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalEasterCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        /// <summary>
        /// Only the festival type is passed to the base. Unlike the bear-skin generators, this one
        /// gives no template name.
        /// </summary>
        public SkyOfferFestivalEasterCatchUpGenerator () : base (FestivalType.Easter) {}

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "StoreOfferPopup_Festival_EasterCatchUp");
        }

        public override SkyAssetPrefab GetIconPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "FestivalOffer_Icon_EasterCatchUp");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "festival/easter/prefabs",
                                       "StoreOffer_BG_FestEaster_CatchUp");
        }
    }
}
