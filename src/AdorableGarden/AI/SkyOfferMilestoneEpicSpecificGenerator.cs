/*
 * Builds a milestone offer for one named outfit at the store's epic milestone price. Generation is
 * refused unless the base allows it and the outfit exists and is epic. The rewards are that
 * outfit's shards for its next level plus gems and skip-ad tickets. Both the popup and the store
 * background get a preview avatar that wears only that outfit on its skin.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using System.Collections.Generic;
using Miraren.Util;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferMilestoneEpicSpecificGenerator : SkyOfferMilestoneGenerator
    {
        /// <summary>
        /// The outfit template id set by the constructor and used by the eligibility check, the
        /// shard reward and the preview.
        /// </summary>
        public string outfitId { get; private set; }

        public SkyOfferMilestoneEpicSpecificGenerator(string outfitTemplateId, int mainChap, int subChap) : base(mainChap, subChap)
        {
            outfitId = outfitTemplateId;

            // These stay 0 in the exporter, giving a name with chapter 1, sub-chapter 1; otherwise
            // the outputs of GetLastChapter plus one are used.
            int lastMainChap = 0;
            int lastSubChap = 0;
            if (!ExporterUtil.IsExporter())
            {
                ChapterTemplate.GetLastChapter(mainChap, subChap, out lastMainChap, out lastSubChap);
            }
            this.offerName = new StringParamLoc("Offer/MilestoneOutfit", lastMainChap + 1, lastSubChap + 1);
        }

        public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            // The base rules are checked first, so the outfit lookup runs only when the base would
            // allow the offer.
            if (base.IsCanGenerate(context, curOfferSets) == false)
                return false;

            OutfitTemplate outfit = OutfitTemplate.GetById(this.outfitId);
            if (outfit == null)
                return false;

            // Non-epic ids are refused here; the legendary specific offer accepts legendary
            // outfits instead.
            if (outfit.rarity != GearRarity.Epic)
                return false;

            return true;
        }

        public override LootChest GetOfferCost()
        {
            return SkyStoreTemplate.GetTemplate().milestoneEpic.ToLootChest();
        }

        protected override LootChest[] GetItemsToBuy()
        {
            // The outfit is looked up again here, so the shard count is whatever the template
            // reports as needed for the next level at call time.
            var template = OutfitTemplate.GetById(outfitId);
            var shardsNeeded = template.GetShardsToNextLvl();

            // The outfit's shards, 320 gems and 15 skip-ad tickets; the legendary version gives
            // 520 gems and 35 tickets.
            return new LootChest[] {
                LootChest.ChestOutfitShard(outfitId, shardsNeeded),
                LootChest.ChestGems(320),
                LootChest.ChestSkipAdTix(15)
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

            // After the base setup, the UIUnitInfo on the popup object receives the preview
            // avatar.
            var unitInfo = popupView.GetComponent<UIUnitInfo>();
            InitializeUnitInfo(game, gameView, unitInfo);
        }

        public override void InitializeStoreOfferBackground(BaseGame game, BaseGameView gameView, StoreOfferBackground storeOfferBg)
        {
            base.InitializeStoreOfferBackground(game, gameView, storeOfferBg);

            // This is the same preview as in the popup, applied to the store background's
            // UIUnitInfo.
            var unitInfo = storeOfferBg.GetComponent<UIUnitInfo>();
            InitializeUnitInfo(game, gameView, unitInfo);
        }

        void InitializeUnitInfo(BaseGame game, BaseGameView gameView, UIUnitInfo unitInfo)
        {
            // If the outfit id is unknown, the unit info is left untouched.
            var outfit = OutfitTemplate.GetById(this.outfitId);
            if (outfit == null)
                return;

            // The avatar at index 1 is the source, and the edits go to a separate Avatar that Copy
            // fills from it.
            var orig = game.avatarManager.GetByIndex(1);
            var avatarCopy = new Avatar();
            avatarCopy.Copy(orig);
            // Texts is skipped, the outfit's own slot gets this outfit, Skin keeps the copied
            // value and every other slot is cleared, so the preview shows the outfit alone.
            foreach (GearSlot slot in EnumUtil.GetValues<GearSlot>())
            {
                if (slot == GearSlot.Texts)
                    continue;
                if (slot == outfit.slot)
                    avatarCopy.SetOutfit(slot, this.outfitId);
				else if( slot != GearSlot.Skin ){
                    avatarCopy.SetOutfit(slot, null);
				}
            }

            // The null-conditional call skips views that have no UIUnitInfo component.
            unitInfo?.Initialize(game, gameView, avatarCopy);
        }
    }
}
