/*
 * Builds a milestone offer that sells one legendary outfit lootbox plus gems and honey at the
 * store's legendary milestone price. The constructor fixes the display name from the chapter pair,
 * and the prefab getters point to the legendary outfit popup, icon and background. Both view
 * initializers run the base setup first and then switch on the view's Box object.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using UnityEngine;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferMilestoneLegendaryBoxGenerator : SkyOfferMilestoneGenerator
    {
        public SkyOfferMilestoneLegendaryBoxGenerator(int mainChap, int subChap) : base(mainChap, subChap)
        {
            // Both stay 0 when running in the exporter, so the name then reads as chapter 1,
            // sub-chapter 1.
            int lastMainChap = 0;
            int lastSubChap = 0;
            if (!ExporterUtil.IsExporter())
            {
                ChapterTemplate.GetLastChapter(mainChap, subChap, out lastMainChap, out lastSubChap);
            }
            // Each value written by GetLastChapter is raised by one, so outputs of 4 and 2 give
            // name parameters 5 and 3.
            this.offerName = new StringParamLoc("Offer/MilestoneOutfit", lastMainChap+1, lastSubChap+1);            
        }

        public override LootChest GetOfferCost()
        {
            // The price is read from the store template on every call, from the legendary entry
            // instead of the epic one.
            return SkyStoreTemplate.GetTemplate().milestoneLegendary.ToLootChest();
        }

        protected override LootChest[] GetItemsToBuy()
        {
            // One legendary outfit lootbox, 350 gems and 500 honey, against 300 gems and 350 honey
            // in the epic box offer.
            return new LootChest[] {
                LootChest.ChestLootbox("LegendaryOutfitLootboxTemplate", 1),
                LootChest.ChestGems(350),
                LootChest.ChestHoney(500)
                };
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOfferPopup_OutfitLegendary" });
        }

        public override SkyAssetPrefab GetIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOffer_Icon_OutfitLegendary" });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Bundle, new string[] { Constants.StoreOfferPopup_Prefabs_Path, "StoreOffer_BG_OutfitLegendary" });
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
