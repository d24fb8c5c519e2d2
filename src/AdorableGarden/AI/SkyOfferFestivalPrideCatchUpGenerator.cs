/*
 * Catch-up offer generator fixed to the PrideFestival2023 festival type, so its purchases are
 * counted under "PrideFestival2023_CatchUp". It overrides only the popup, icon and store-offer
 * prefabs, each loaded from Resources under festival/pride/prefabs. The window, rewards, cost and
 * name come from SkyOfferFestivalCatchUpGenerator.
 */
using Miraren;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferFestivalPrideCatchUpGenerator : SkyOfferFestivalCatchUpGenerator
    {
        public SkyOfferFestivalPrideCatchUpGenerator() : base(AdorableGarden.Template.FestivalType.PrideFestival2023) {}
        
        public override SkyAssetPrefab GetPopupPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/pride/prefabs", "StoreOfferPopup_Festival_PrideCatchUp" });
        }

        public override SkyAssetPrefab GetIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/pride/prefabs", "FestivalOffer_Icon_PrideCatchUp" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab() {
            return new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "festival/pride/prefabs", "StoreOffer_BG_FestPride_CatchUp" });
        }
    }
}
