/*
 * Configures the mermaid merge event for the MergeEventController base, reusing almost all of the
 * magic school data. Only the three house templates, the event type passed to the base constructor
 * and the event name differ. The tutorial lines, featured lootbox, staff units, bosses, order
 * definitions, reward table and every asset path repeat the magic school values.
 * GetBossOrderRewards follows the same ordered rules, from fixed rewards for early sets, through
 * periodic tree generator rewards and every fifth set, to a random coin or gem pair.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Util;
using System;
using Miraren;
using UnityEngine;
using I2.Loc;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI
{
    public class MergeEventMermaidController : MergeEventController {
        
        /// <summary>
        /// These generator, chest and coin template ids are the magic school ones, consumed by the
        /// reward and currency methods below.
        /// </summary>
        private const string DUAL_SPAWNER_A = "MBGenItemMagicGenTree_00Template";
        
        private const string DUAL_SPAWNER_B = "MBGenItemMagicGenCauldron_00Template";
        
        private const string CHAIN_SPAWNER = "MBGenItemMagicGenFairy_00Template";
        
        private const string LONG_SPAWNER = "MBGenItemMagicGenPhoenixFire_00Template";
        
        private const string MBITEM_OPENED_CHEST = "MBGenItemMagicGenChest_01Template";
        
        private const string MBITEM_MERGE_COIN_0 = "MBLootItemMagicCoins_00Template";
        
        /// <summary>
        /// Three mermaid house templates, returned by reference from GetHouseTemplateIds.
        /// </summary>
        private string[] houseTemplateIds = new string[] {
                "MergeMermaidBathHouseTemplate",
                "MergeMermaidCaffeHouseTemplate",
                "MergeMermaidThroneRoomHouseTemplate"
        };
        
        /// <summary>
        /// Passes the mermaid event type to the base controller.
        /// </summary>
        public MergeEventMermaidController() : 
                base(Miraren.AdorableGarden.Template.MergeEventType.MergeEventType_Mermaid) {
        }
        
        public override string[] GetHouseTemplateIds() {
            return this.houseTemplateIds;
        }
        
        /// <summary>
        /// Both tutorial lines are read from the magic school guide localization group.
        /// </summary>
        public override StringParamLoc GetTutorialIntroLine() {
            return ScriptLocalization.Guide_MagicSchool.Intro;
        }
        
        public override StringParamLoc GetTutorialEnterLine() {
            return ScriptLocalization.Guide_MagicSchool.Entered;
        }
        
        public override string GetFeaturedOutfitBoxId() {
            return "MagicSchoolLootboxTemplate";
        }
        
        /// <summary>
        /// Same unit and integer pairs as the magic school event, with integers from 0 up to 12.
        /// </summary>
        public override Miraren.Util.StringIntPair[] GetOrderUnitTemplatesBySets() {
            return new Miraren.Util.StringIntPair[] {
                    Miraren.Util.StringIntPair.Create("MagicSchoolBatMergeRareStaffUnitTemplate", 0),
                    Miraren.Util.StringIntPair.Create("MagicSchoolIrisMergeRareStaffUnitTemplate", 0),
                    Miraren.Util.StringIntPair.Create("MagicSchoolJacobMergeRareStaffUnitTemplate", 0),
                    Miraren.Util.StringIntPair.Create("MagicSchoolMonsterHatMergeRareStaffUnitTemplate", 0),
                    Miraren.Util.StringIntPair.Create("MagicSchoolReaperMergeRareStaffUnitTemplate", 0),
                    Miraren.Util.StringIntPair.Create("MagicSchoolSashaMergeRareStaffUnitTemplate", 1),
                    Miraren.Util.StringIntPair.Create("MagicSchoolSillyHatMergeRareStaffUnitTemplate", 2),
                    Miraren.Util.StringIntPair.Create("MagicSchoolSteveMergeRareStaffUnitTemplate", 4),
                    Miraren.Util.StringIntPair.Create("MagicSchoolStumpsMergeRareStaffUnitTemplate", 7),
                    Miraren.Util.StringIntPair.Create("MagicSchoolVioletMergeRareStaffUnitTemplate", 12)
            };
        }
        
        /// <summary>
        /// Allocates a new array of three epic boss ids on each call.
        /// </summary>
        public override string[] GetBossUnitIds() {
            return new string[] {
                    "MagicSchoolMMergeEpicStaffUnitTemplate",
                    "MagicSchoolAxolotlMergeEpicStaffUnitTemplate",
                    "MagicSchoolNymphMergeEpicStaffUnitTemplate"
            };
        }
        
        public override string GetSpecialOrderUnitTemplate() {
            return "MagicSchoolOgreMergeEpicStaffUnitTemplate";
        }
        
        public override string GetSpecialOrderGeneratorSeriesId() {
            return "MBItemSeriesMagicGenPhoenixFireTemplate";
        }

        public override string GetMBItemChestSeriesId() {
            return "MBItemSeriesMagicGenChestTemplate";
        }

        /// <summary>
        /// Tests rules in order and returns on the first match: sets 0 to 5 get fixed single
        /// rewards, followed by two periodic tree generator rules, then multiples of 5, then a
        /// random pair. Set 35, for instance, fits both the second periodic rule and the
        /// multiple-of-5 rule, and yields the tree generator.
        /// </summary>
        public override Miraren.AdorableGarden.Loot.LootChest[] GetBossOrderRewards(Miraren.AdorableGarden.Model.HouseGame game, int setIndex) {
            if ((setIndex == 0)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.DUAL_SPAWNER_B)};
            }
            if ((setIndex == 1)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.DUAL_SPAWNER_A)};
            }
            if ((setIndex == 2)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.LONG_SPAWNER)};
            }
            if ((setIndex == 3)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MBITEM_OPENED_CHEST)};
            }
            if ((setIndex == 4)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.DUAL_SPAWNER_B)};
            }
            if ((setIndex == 5)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.CHAIN_SPAWNER)};
            }
            // True for sets 8, 14, 20, 26, 32, 38 and 44. A negative index like -4 also passes,
            // since -12 % 6 is 0 in C#.
            if (((((setIndex - 8) 
                        % 6) 
                        == 0) 
                        && (setIndex <= 44))) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.DUAL_SPAWNER_A)};
            }
            // True for 11, 17, 23, 29, 35 and 41, interleaving with the prior rule so the tree
            // generator recurs every third set between 8 and 44.
            if (((((setIndex - 11) 
                        % 6) 
                        == 0) 
                        && (setIndex <= 41))) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMermaidController.DUAL_SPAWNER_A)};
            }
            // Reached only by leftover multiples of 5, such as 10, 15, 25, 30, 40, or 50, which
            // misses the first rule solely due to its 44 limit.
            if (((setIndex % 5) 
                        == 0)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MBITEM_OPENED_CHEST)};
            }
            // One rng draw over 0 to 1 decides both chests: at or below 0.5 gives coins, above
            // gives gems. Set 9, for example, ends here.
            string chestRewardItemTemplateId = ((((Miraren.AdorableGarden.Model.BaseGame)(game)).rng.Range(0f, 1f) <= 0.5f) 
                        ? MergeEventMermaidController.MBITEM_MERGE_COIN_0 : MergeEventMermaidController.MBITEM_GEMS_0);
            // The two chests hold the same item id, so a set never mixes coins and gems.
            return new Miraren.AdorableGarden.Loot.LootChest[] {
                    Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(chestRewardItemTemplateId),
                    Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(chestRewardItemTemplateId)};
        }
        
        /// <summary>
        /// Merge currency spec type matching the coin item returned next.
        /// </summary>
        public override Miraren.AdorableGarden.Loot.SpecType GetMergeCurrency() {
            return Miraren.AdorableGarden.Loot.SpecType.SpecType_Merge4;
        }
        
        public override string GetCurrencyItemTemplateId() {
            return MBITEM_MERGE_COIN_0;
        }
        
        /// <summary>
        /// Same generator-to-item order definitions as the magic school event: tree feeds tomes and
        /// wands, cauldron feeds slime and shrooms, fairy feeds jewelry.
        /// </summary>
        public override Miraren.AdorableGarden.Model.MergeOrderDef[] GetOrderDefs() {
            return new MergeOrderDef[] {
                    new Miraren.AdorableGarden.Model.MergeOrderDef("MBItemSeriesMagicGenTreeTemplate", new Miraren.Util.StringIntPair[] {
                            Miraren.Util.StringIntPair.Create("MBItemSeriesMagicTomeTemplate", 7),
                            Miraren.Util.StringIntPair.Create("MBItemSeriesMagicWandTemplate", 3)}),
                    new Miraren.AdorableGarden.Model.MergeOrderDef("MBItemSeriesMagicGenCauldronTemplate", new Miraren.Util.StringIntPair[] {
                            Miraren.Util.StringIntPair.Create("MBItemSeriesMagicSlimeTemplate", 7),
                            Miraren.Util.StringIntPair.Create("MBItemSeriesMagicShroomsTemplate", 3)}),
                    new Miraren.AdorableGarden.Model.MergeOrderDef("MBItemSeriesMagicGenFairyTemplate", new Miraren.Util.StringIntPair[] {
                            Miraren.Util.StringIntPair.Create("MBItemSeriesMagicJewelryTemplate", 5)})};
        }
        
        /// <summary>
        /// The event name is the only string taken from the mermaid localization group.
        /// </summary>
        public override string GetEventName() {
            return ScriptLocalization.Merge_Mermaid.Name;
        }
        
        /// <summary>
        /// Prefabs are resolved through Resources from the magic school prefab folder by name.
        /// </summary>
        public override Miraren.SkyAssetPrefab GetHudIconPrefab() {
            return new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/prefabs",
                            "MergeHudIcon_MagicSchool"});
        }
        
        public override Miraren.SkyAssetPrefab GetEventViewPrefab() {
            return new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/prefabs",
                            "UIMergeEventView_MagicSchool"});
        }
        
        public override Miraren.SkyAssetPrefab GetStoreButtonPrefab() {
            return new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/prefabs",
                            "UIMergeStoreButton_MagicSchool"});
        }
        
        public override Miraren.SkyAssetPrefab GetStoreViewPrefab() {
            return new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/prefabs",
                            "MergeEventStoreView_MagicSchool"});
        }
        
        /// <summary>
        /// XSmall and Small pick their own coin sprites, and every other icon type returns the
        /// large one.
        /// </summary>
        protected override Miraren.SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType) {
            switch (iconType) {
                case ChestIconType.ChestIconType_XSmall:
                    return new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Resources, new string[] {
                                "event/merge/magicschool/textures.hd",
                                "Icon_MergeCoinMagicSchool_XSmall"});
                case ChestIconType.ChestIconType_Small:
                    return new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Resources, new string[] {
                                "event/merge/magicschool/textures.hd",
                                "Icon_MergeCoinMagicSchool"});
            }
            return new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/textures.hd",
                            "Icon_MergeCoinMagicSchool_Large"});
        }
        
        /// <summary>
        /// The text sprite and both locked cell prefabs are built from the same folder and asset
        /// names as the magic school event.
        /// </summary>
        protected override AssetData GetTextSpriteAsset() {
            return new AssetData("event/merge/magicschool/prefabs", "TextSprite_MergeCoinMagicSchool");
        }
        
        public override Miraren.SkyAssetPrefab GetLockedCellAsset() {
            return new Miraren.SkyAssetPrefab("event/merge/magicschool/prefabs", "UIMergeItem_Lock_MagicSchool");
        }
        
        public override Miraren.SkyAssetPrefab GetLockedVisibleCellAsset() {
            return new Miraren.SkyAssetPrefab("event/merge/magicschool/prefabs", "UIMergeItem_LockVisible_MagicSchool");
        }
    }
}
