/*
 * Builds a milestone offer that sells one epic outfit lootbox plus gems and honey at the store's
 * epic milestone price. The constructor fixes the display name from the chapter pair, and the
 * prefab getters point to the epic outfit popup, icon and background. Both view initializers run
 * the base setup first and then switch on the view's Box object.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferMilestoneEpicBoxGenerator : SkyOfferMilestoneGenerator
    {
        public SkyOfferMilestoneEpicBoxGenerator(int mainChap, int subChap) : base(mainChap, subChap)
        {
            // Both stay 0 when running in the exporter, so the name then reads as chapter 1,
            // sub-chapter 1.
            int lastMainChap = 0;
            int lastSubChap = 0;
            if (!ExporterUtil.IsExporter())
            {
                ChapterTemplate.GetLastChapter(mainChap, subChap, out lastMainChap, out lastSubChap);
            }
            // Each value written by GetLastChapter is raised by one, so outputs of 2 and 0 give
            // name parameters 3 and 1.
            this.offerName = new StringParamLoc("Offer/MilestoneOutfit", lastMainChap+1, lastSubChap+1);            
        }

        public override LootChest GetOfferCost()
        {
            // The price is read from the store template on every call rather than fixed here.
            return SkyStoreTemplate.GetTemplate().milestoneEpic.ToLootChest();
        }

        protected override LootChest[] GetItemsToBuy()
        {
            // One epic outfit lootbox, 300 gems and 350 honey; the legendary box offer gives 350
            // gems and 500 honey.
            return new LootChest[] {
                LootChest.ChestLootbox("EpicOutfitLootboxTemplate", 1),
                LootChest.ChestGems(300),
                LootChest.ChestHoney(350)
                };
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOfferPopup_OutfitEpic" });
        }

        public override SkyAssetPrefab GetIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOffer_Icon_OutfitEpic" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOffer_BG_OutfitEpic" });
        }

        public override bool IsShowBuyItems()
        {
            return true;
        }

        public override void InitializePopupView(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView)
        {
            base.InitializePopupView(game, gameView, popupView);

            // The base setup runs first, and the null check lets a view with no Box entry in its
            // ObjectData pass without error.
            var obj = popupView.GetComponent<ObjectData>().GetData("Box");
            if (obj != null) obj.SetActive(true);
        }

        public override void InitializeStoreOfferBackground(BaseGame game, BaseGameView gameView, StoreOfferBackground storeOfferBg)
        {
            base.InitializeStoreOfferBackground(game, gameView, storeOfferBg);

            var obj = storeOfferBg.GetComponent<ObjectData>().GetData("Box");
            if (obj != null) obj.SetActive(true);
        }
    }
}
