/*
 * Configures the magic school merge event for the shared MergeEventController base by answering
 * its overrides with fixed template ids, localization lines and asset references. Nearly every
 * method returns a constant or a freshly built array, and the only branching logic is
 * GetBossOrderRewards. That method maps a set index to boss reward chests through an ordered
 * series of checks, falling back to a random coin or gem pair. The constants at the top name the
 * generator, chest and coin item templates shared between those rewards and the currency lookup.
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
    public class MergeEventMagicSchoolController : MergeEventController {
        
        /// <summary>
        /// Generator item template ids handed out as boss rewards at fixed set indices in
        /// GetBossOrderRewards.
        /// </summary>
        private const string DUAL_SPAWNER_A = "MBGenItemMagicGenTree_00Template";
        
        private const string DUAL_SPAWNER_B = "MBGenItemMagicGenCauldron_00Template";
        
        private const string CHAIN_SPAWNER = "MBGenItemMagicGenFairy_00Template";
        
        private const string LONG_SPAWNER = "MBGenItemMagicGenPhoenixFire_00Template";
        
        /// <summary>
        /// Opened chest item, granted at set 3 and at any multiple of 5 that no earlier reward rule
        /// has already claimed.
        /// </summary>
        private const string MBITEM_OPENED_CHEST = "MBGenItemMagicGenChest_01Template";
        
        /// <summary>
        /// Doubles as the event currency item id and as one of the two random fallback boss
        /// rewards.
        /// </summary>
        private const string MBITEM_MERGE_COIN_0 = "MBLootItemMagicCoins_00Template";
        
        /// <summary>
        /// Eight house templates for this event, returned by reference, so a caller that writes
        /// into the array changes this controller's list.
        /// </summary>
        private string[] houseTemplateIds = new string[] {
                "MergeMagicSchClassPotionsHouseTemplate",
                "MergeMagicSchAtticHouseTemplate",
                "MergeMagicSchDormRoomHouseTemplate",
                "MergeMagicSchTrainHouseTemplate",
                "MergeMagicDungeonHouseTemplate",
                "MergeMagicHeadmastersOfficeHouseTemplate",
                "MergeMagicSnakeRoomHouseTemplate",
                "MergeMagicFortunetellerHouseTemplate"
        };
        
        /// <summary>
        /// Registers the magic school event type with the base controller.
        /// </summary>
        public MergeEventMagicSchoolController() : 
                base(Miraren.AdorableGarden.Template.MergeEventType.MergeEventType_MagicSchool) {
        }
        
        /// <summary>
        /// Hands out the field itself rather than a copy.
        /// </summary>
        public override string[] GetHouseTemplateIds() {
            return this.houseTemplateIds;
        }
        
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
        /// Each pair joins a staff unit template to an integer; five units carry 0 and the rest
        /// rise through 1, 2, 4, 7 and 12.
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
        /// Builds a new three-element array of epic boss unit ids on every call.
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
        
        /// <summary>
        /// Phoenix fire generator series, the same family as LONG_SPAWNER given as the set 2 boss
        /// reward.
        /// </summary>
        public override string GetSpecialOrderGeneratorSeriesId() {
            return "MBItemSeriesMagicGenPhoenixFireTemplate";
        }

        public override string GetMBItemChestSeriesId() {
            return "MBItemSeriesMagicGenChestTemplate";
        }

        /// <summary>
        /// Picks the chest rewards for the boss order of a set by testing rules in order, so the
        /// first match wins. Sets 0 to 5 have fixed single rewards, then come two periodic tree
        /// generator rules, then every fifth set, then a random pair. For example, set 20 satisfies
        /// both the first periodic rule and the multiple-of-5 rule, but returns the tree generator
        /// because that rule is tested first.
        /// </summary>
        public override Miraren.AdorableGarden.Loot.LootChest[] GetBossOrderRewards(Miraren.AdorableGarden.Model.HouseGame game, int setIndex) {
            if ((setIndex == 0)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.DUAL_SPAWNER_B)};
            }
            if ((setIndex == 1)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.DUAL_SPAWNER_A)};
            }
            if ((setIndex == 2)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.LONG_SPAWNER)};
            }
            if ((setIndex == 3)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MBITEM_OPENED_CHEST)};
            }
            if ((setIndex == 4)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.DUAL_SPAWNER_B)};
            }
            if ((setIndex == 5)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.CHAIN_SPAWNER)};
            }
            // Matches sets 8, 14, 20, 26, 32, 38 and 44. Because C# remainders keep the sign of
            // the dividend, a negative index such as -4 gives -12 % 6 == 0 and also lands here.
            if (((((setIndex - 8) 
                        % 6) 
                        == 0) 
                        && (setIndex <= 44))) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.DUAL_SPAWNER_A)};
            }
            // Matches sets 11, 17, 23, 29, 35 and 41, so together with the previous rule the tree
            // generator arrives every three sets from 8 to 44.
            if (((((setIndex - 11) 
                        % 6) 
                        == 0) 
                        && (setIndex <= 41))) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MergeEventMagicSchoolController.DUAL_SPAWNER_A)};
            }
            // Catches multiples of 5 left over by the rules above, such as 10, 15, 25, 30 and 40.
            // Set 50 also lands here, because it fails the first rule only through the 44 cap.
            if (((setIndex % 5) 
                        == 0)) {
                return new Miraren.AdorableGarden.Loot.LootChest[] {
                        Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(MBITEM_OPENED_CHEST)};
            }
            // Any other set, such as 9, draws once from the game's rng: a value at or below 0.5
            // gives coins, otherwise gems.
            string chestRewardItemTemplateId = ((((Miraren.AdorableGarden.Model.BaseGame)(game)).rng.Range(0f, 1f) <= 0.5f) 
                        ? MergeEventMagicSchoolController.MBITEM_MERGE_COIN_0 : MergeEventMagicSchoolController.MBITEM_GEMS_0);
            // Both chests reuse the single draw, so the reward is always two of the same item,
            // never one of each.
            return new Miraren.AdorableGarden.Loot.LootChest[] {
                    Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(chestRewardItemTemplateId),
                    Miraren.AdorableGarden.Loot.LootChest.ChestMergeItem(chestRewardItemTemplateId)};
        }
        
        /// <summary>
        /// All asset lookups below read from the magic school prefab folder, each selecting one
        /// named asset.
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
        
        /// <summary>
        /// Currency spec type paired with the coin template returned by GetCurrencyItemTemplateId.
        /// </summary>
        public override Miraren.AdorableGarden.Loot.SpecType GetMergeCurrency() {
            return Miraren.AdorableGarden.Loot.SpecType.SpecType_Merge4;
        }
        
        public override string GetCurrencyItemTemplateId() {
            return MBITEM_MERGE_COIN_0;
        }
        
        /// <summary>
        /// Each order definition names a generator series and the item series it feeds, each paired
        /// with an integer: the tree yields tomes (7) and wands (3), the cauldron slime (7) and
        /// shrooms (3), and the fairy jewelry (5).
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
        
        public override string GetEventName() {
            return ScriptLocalization.Merge_MagicSchool.Name;
        }
        
        /// <summary>
        /// These prefabs load with AssetLoadType.Resources, with the folder and asset name passed
        /// as a two-element array.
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
        /// Maps the requested icon size to a coin sprite in the hd texture folder.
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
            // Any icon type other than XSmall or Small, including ones added to the enum later,
            // falls through to the large sprite.
            return new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Resources, new string[] {
                            "event/merge/magicschool/textures.hd",
                            "Icon_MergeCoinMagicSchool_Large"});
        }
    }
}
