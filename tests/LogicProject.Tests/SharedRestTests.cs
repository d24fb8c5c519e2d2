/*
 * Exercises shared game services once a cafe or garden core is running: ad revenue reporting,
 * analytics milestones, decor cost perks, loot tables and rolls, garden loot boxes and gear, unit,
 * skin and house helpers, offer verification and notification scheduling. Most tests build their
 * own MetaManager and a cafe or garden scene, then advance it with the Frame helper imported from
 * SharedAdsTests. Tests that register templates remove them at the end, and the offer test puts
 * back a static field it swaps, so later tests see the shipped data.
 */
using System;
using System.Linq;
using LootData;
using Miraren;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using RandomUtil;
using UnityEngine;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;
using static LogicProject.Tests.SharedAdsTests;
using Chest = LootData.Chest;
using CoreGame = Miraren.TravellersCafe.Core.CoreGame;
using DecorSlot = Miraren.TravellersCafe.Model.DecorSlot;
using GardenSpecType = global::Miraren.AdorableGarden.Loot.SpecType;
using Item = Miraren.TravellersCafe.Model.Item;
using SpecType = Miraren.TravellersCafe.SpecType;
using Unit = Miraren.AdorableGarden.Model.Unit;

namespace LogicProject.Tests
{
    /// <summary>
    /// Jobs of the shared part that waited for the game cores: the cafe analytics providers, the ads sub-manager,
    /// loot, util, config, the meta UI widgets and the notifications.
    /// </summary>
    public class SharedRestTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets its own
        /// SharedAdsTests fixture, and Dispose below tears it down.
        /// </summary>
        readonly SharedAdsTests fixture = new SharedAdsTests();

        public void Dispose() => fixture.Dispose();

        [Fact]
        public void SH_08_ACafeAdImpressionReachesItsProvidersAndLtv()
        {
            // The MetaManager has to exist before the cafe scene is made, and the three frames let
            // the scene and its sub-managers start before the event lists are cleared.
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = StartTests.NewCafeScene();
            for (int i = 0; i < 3; i++)
            {
                Frame();
            }
            BaseTenjin tenjin = SkyMMPProviderTenjin.GetTenjinInstance();
            tenjin.Events.Clear();
            SingularSDK.AdRevenues.Clear();
            // Only AppLovin fills, at an eCPM of 1.23 (0.00123 an impression).
            IronSource.Agent.NoFill = true;
            ((SkyAdsApplovinSubWorker)meta.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker))).skyAppLovinAds.ForEach(ad => ad.loadedEcpm = 1.23);
            // WatchAd reports completion through its callback, so the loop polls for up to ten
            // frames and stops as soon as the flag is set.
            bool watched = false;
            scene.ai.WatchAd("Shop_Daily", SkyAdsCategory.None, isWatched => watched = isWatched);
            for (int i = 0; i < 10 && !watched; i++)
            {
                Frame();
            }
            Assert.True(watched);
            // The event name scales the per-impression revenue by 10000, so 0.00123 becomes 12.3
            // and the expected value is "12".
            Assert.Equal(new BaseTenjin.SentEvent("rv_finish_x10000", "12"), Assert.Single(tenjin.Events, e => e.Name == "rv_finish_x10000"));
            Assert.Single(SingularSDK.AdRevenues);
            Assert.Equal(1, meta.GetSubManager<global::Miraren.Account.PlayerDataSubManager>().GetDbPlayerData().playerDataManager.playerStatsManager.GetStats(PlayStats.LTV_AD_USD));
        }

        [Fact]
        public void SH_09_SingularRevenueMilestones()
        {
            Start();
            SingularSDK.Events.Clear();
            // Net revenue rises from 480 to 1020, which passes the 500, 750 and 1000 thresholds,
            // so exactly those three threshold events are expected, in that order.
            SkyAnalytics.LogNetRevChangedAds(480, 1020, 480, 1020);
            Assert.Equal(new[] { "500", "750", "1000" }, SingularSDK.Events.Where(e => e.Name == "TotalNetRevThreshold").Select(e => e.Args["sng_attr_level"]));
        }

        [Fact]
        public void SH_11_StarMilestones()
        {
            MetaManager meta = Start();
            // A player record has to be loaded before the cafe analytics manager can log stars for
            // it.
            SharedAdsTests.Player(meta, "p", 0, ServerTimeSubManager.serverTimeUtc);
            Frame();
            SkyAnalytics cafe = meta.GetSubManager<SkyAnalytics>();
            // Going from 7 to 23 stars passes 10, 15 and 20, and Firebase reports each one as an
            // unlock_achievement event whose first parameter names the milestone.
            cafe.mmps.OfType<SkyMMPProviderFirebase>().First().LogStars(7, 23);
            Assert.Equal(new[] { "STARS_10", "STARS_15", "STARS_20" }, meta.GetSubManager<SkyFirebaseAnalyticsSubManager>().sentEvents.Where(e => e.name == "unlock_achievement").Select(e => ((SkyFirebaseParamString)e.parameters[0]).value));
            // Tapjoy has its own milestones: going from 20 to 120 stars passes 30, 50 and 100.
            cafe.mmps.OfType<SkyMMPProviderTapjoy>().First().LogStars(20, 120);
            Assert.Equal(new[] { "STAR_30:1", "STAR_50:1", "STAR_100:1" }, meta.GetSubManager<SkyOfferwallSubManager>().sentEvents);
        }

        [Fact]
        public void SH_24_DecorAcornCostsScaledAndFloored()
        {
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGame game = StartTests.StartBuiltCafe().game;
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Both decors go into the cafe entrance slot. The first carries a -0.13 perk on decor
            // costs for the cafe room, and the second has an acorn cost and a gem cost.
            DecorData perkDecor = new DecorData("SH24PerkDecor", settings.cafeEntranceDecorSlotId, true);
            perkDecor.perks.Add(new Chest(SpecType.Cus_IncomeMulDecorCost, -0.13, settings.cafeRoomId));
            DecorData costDecor = new DecorData("SH24CostDecor", settings.cafeEntranceDecorSlotId, true) { costs = new[] { Chest.ChestAcorn(1000), new Chest(SpecType.Gem, 5) } };
            DecorData.Add(perkDecor);
            DecorData.Add(costDecor);
            // While the perk decor is still locked, the helper returns the same costs array object
            // and does not copy it.
            Assert.Same(costDecor.costs, ConfigUtil.GetModifiedDecorCosts(game, costDecor));
            game.GetDecorSlot(settings.cafeEntranceDecorSlotId).UnlockDecor(perkDecor.templateId);
            Chest[] costs = ConfigUtil.GetModifiedDecorCosts(game, costDecor);
            // Once the perk decor is unlocked, the acorn cost of 1000 is expected to come out as
            // 850, while the gem cost is passed through as the very same Chest object.
            Assert.Equal(850, (long)costs[0].dropCount);
            Assert.Same(costDecor.costs[1], costs[1]);
            // The templates are registered globally, so they are removed again to keep them out of
            // other tests.
            StartTests.RemoveTemplates(typeof(DecorData), perkDecor.templateId, costDecor.templateId);
        }

        [Fact]
        public void SH_25_DropTypeTerms()
        {
            // Origin and taste names gain a category prefix, while other drop types come back
            // unchanged.
            Assert.Equal("RecipeOrigin/Asia", (string)DropTypeExt.DropTypeToString("Asia"));
            Assert.Equal("RecipeTaste/SweetAndSour", (string)DropTypeExt.DropTypeToString("SweetAndSour"));
            Assert.Equal("Cake_Chocolate", (string)DropTypeExt.DropTypeToString("Cake_Chocolate"));
        }

        [Fact]
        public void SH_28_DynamicLootTableRollsAroundTheTargetValue()
        {
            // A target of 2.5 sits halfway along the values 1 to 4.
            DynamicLootTable table = new DynamicLootTable(2.5, new[] { "a", "b", "c", "d" }, new SkyNum[] { 1, 2, 3, 4 });
            Generator rng = new Generator(7);
            string[] rolls = Enumerable.Range(0, 10000).Select(i => table.Roll(rng).id).ToArray();
            // Across 10000 rolls the four ids are expected to come up about equally, between 2300
            // and 2700 times each, and the mean rolled value to stay within 0.05 of 2.5.
            Assert.All(new[] { "a", "b", "c", "d" }, id => Assert.InRange(rolls.Count(r => r == id), 2300, 2700));
            // The expression maps "a" to 1 through "d" to 4, so the average is taken over the
            // rolled values.
            Assert.InRange(rolls.Average(r => r[0] - 'a' + 1), 2.45, 2.55);

            // A target equal to the last value weights that end most.
            DynamicLootTable top = new DynamicLootTable(4, new[] { "a", "b", "c", "d" }, new SkyNum[] { 1, 2, 3, 4 });
            Assert.Equal("d", Enumerable.Range(0, 1000).Select(i => top.Roll(rng).id).GroupBy(r => r).OrderByDescending(g => g.Count()).First().Key);
        }

        [Fact]
        public void SH_29_FixedSetDealsEachSpecialOncePerCycle()
        {
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGame game = StartTests.StartBuiltCafe().game;
            DecorSlot slot = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);
            // Ten filler 'a' entries plus the three specials X, Y and Z make a cycle of 13 draws.
            FixedSetLootTable table = new FixedSetLootTable("SH29", FixedSetLootTable.GetRepeatedChar('a', 10), new[] { 'X', 'Y', 'Z' }, 1);
            Generator rng = new Generator(3);
            // The slot is passed in because the table keeps its position in that slot's data
            // store.
            string cycle = new string(Enumerable.Range(0, 13).Select(i => table.GetNextType(slot, rng)).ToArray());
            // Sorting with ordinal char order puts the uppercase specials first, so this checks
            // that one cycle holds each special once and the filler ten times, in whatever order
            // it was drawn.
            Assert.Equal("XYZaaaaaaaaaa", string.Concat(cycle.OrderBy(c => c)));
            // After a full cycle the stored index is 13, and the next draw brings it back to 1, so
            // the position wraps around into a new cycle.
            Assert.Equal(13, slot.GetDataStoreValue("FSLT.SH29.USE_INDEX", 0));
            table.GetNextType(slot, rng);
            Assert.Equal(1, slot.GetDataStoreValue("FSLT.SH29.USE_INDEX", 0));
            // With no specials and a single filler entry, the first draw is expected to throw
            // DivideByZeroException.
            Assert.Throws<DivideByZeroException>(() => new FixedSetLootTable("SH29b", new[] { 'a' }, new char[0], 1).GetNextType(slot, rng));
        }

        [Fact]
        public void SH_30_RollMultiMergesByType()
        {
            LootTable table = new LootTable(new LootSpec(Chest.ChestAcorn(10), 1), new LootSpec(new Chest(SpecType.Gem, 2), 1), new LootSpec(new Chest(SpecType.Flour, 3), 1));
            Generator rng = new Generator(5);
            // With five rolls and a limit of one, the result is a single chest whose count is five
            // times the count of the spec it came from.
            Chest capped = Assert.Single(LootUtil.RollMulti(rng, table, 5, 1));
            Assert.Equal(5 * (long)table.specs.Find(spec => spec.chest.specType == capped.specType).chest.dropCount, (long)capped.dropCount);
            // The merged result must not change the table's own spec chest, which stays at 10
            // acorns.
            Assert.Equal(10, (long)table.specs[0].chest.dropCount);
            // A limit of 0 gives an empty result.
            Assert.Empty(LootUtil.RollMulti(rng, table, 3, 0));
            // Sixty rolls over three specs give one merged chest for each of the three spec types.
            var all = LootUtil.RollMulti(rng, table, 60);
            Assert.Equal(3, all.Select(chest => chest.specType).Distinct().Count());
            Assert.Equal(3, all.Count);
        }

        [Fact]
        public void SH_31_ItemGroupAndFirstChestOfType()
        {
            Item[] items = { new Item { groupId = "shop-daily-3", reward = Chest.ChestAcorn(5) }, new Item { groupId = "other-1" } };
            // The trailing "-3" is cut from "shop-daily-3", and the second item's "other-1" does
            // not change the result.
            Assert.Equal("shop-daily", LootUtil.GetGroupId(items));
            // The second item has no reward, so only the first item's chest is returned.
            Assert.Equal(new[] { items[0].reward }, LootUtil.GetChestsFromItems(items));
            Chest gem = new Chest(SpecType.Gem, 2);
            // Null entries and chests of other types are skipped, and the gem chest itself is
            // returned, not a copy.
            Assert.Same(gem, LootUtil.GetFirstChestOfType(new[] { null, Chest.ChestAcorn(1), gem }, SpecType.Gem));
            Assert.Null(LootUtil.GetFirstChestOfType(null, SpecType.Gem));
        }

        [Fact]
        public void GroupIdWithoutADashIsTheGroupItself()
        {
            // A group id with no dash is returned as it is.
            Assert.Equal("daily", LootUtil.GetGroupId(new[] { new Item { groupId = "daily" } }));
        }

        [Fact]
        public void SH_26_DecorInALockedRoomMissesTheRoomRequirement()
        {
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGame game = StartTests.StartBuiltCafe().game;
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // Clearing the unlocked decor in every sanctuary slot is what leaves the sanctuary
            // room locked.
            foreach (string slotId in RoomData.GetRoomByTemplateId(settings.sanctuaryRoomId).decorSlotTemplateIds)
            {
                game.GetDecorSlot(slotId).unlockedDecorIds.Clear();
            }
            Assert.False(game.IsRoomUnlocked(settings.sanctuaryRoomId));
            Chest decor = new Chest(SpecType.Decor_Unlock, 1, DecorSlotData.GetDecorSlotByTemplateId(settings.sanctuaryPot1DecorSlotId).decorTemplateIds[0]);
            // Decor for a slot in the locked room fails its requirement check, which reports the
            // short ROOM requirement term.
            Assert.False(game.IsAllRequirementMet(decor, out string missingReq));
            Assert.Equal("UnlockReqShort/ROOM", missingReq);
            // The spaces in "Login Reward" are dropped when the requirement term is built.
            Assert.Equal("UnlockReq/LoginReward", new Chest(SpecType.SpecialReq, 1, "Login Reward").GetUnlockRequirementString());
        }

        [Fact]
        public void SH_27_SpecTypeClassDescriptionAndSound()
        {
            Assert.True(global::Miraren.Loot.SpecTypeExt.IsPerk(SpecType.STAR));
            Assert.Equal("Resources/PLANK_Desc", (string)global::Miraren.Loot.SpecTypeExt.ToDescription(SpecType.BRICK));
            Assert.Equal("SFX_CollectGems", global::Miraren.Loot.SpecTypeExt.GetCollectAudioName(SpecType.LIVE_EVENT_TOKEN_PRIDE));
        }

        /// <summary>
        /// Sets the garden test day before anything starts. It then creates the MetaManager first
        /// and the garden manager after it, and runs one frame before handing back the garden's
        /// logic context.
        /// </summary>
        static global::Miraren.AdorableGarden.AI.GardenLogicContext StartGarden()
        {
            StartTests.SetGardenTestDay();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            global::Miraren.AdorableGarden.Core.GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<global::Miraren.AdorableGarden.Core.GardenGameManager>();
            Frame();
            return manager.context;
        }

        [Fact]
        public void SH_32_KeysOpenOneBoxEachAndOpeningIsCappedAt250()
        {
            global::Miraren.AdorableGarden.AI.GardenLogicContext context = StartGarden();
            // A stack of three box keys is expected to open as three separate results with a count
            // of 1 each, next to the gold result, for four results in all. The gold shows up as 10
            // coins.
            var results = LootUtil.GrantLootAndBoxes(context, new[] { new LootChest(GardenSpecType.BoxKey, 3, "SmallOutfitLootboxTemplate"), LootChest.ChestGold(10) });
            Assert.Equal(4, results.Count);
            Assert.Equal(3, results.Count(r => r.original.specType == GardenSpecType.BoxKey && (double)r.original.dropCount == 1));
            Assert.Equal(10.0, (double)context.Game.GetResourceCount(GardenSpecType.Coin), 3);

            GardenSpecType[] keys = global::Miraren.AdorableGarden.Loot.SpecTypeExt.GetLootBoxTypes();
            // 200 keys of the last loot-box type and 80 of the one before it add up to 280. The
            // open-all cap of 250 allows all 200 of the first and only 50 of the second.
            context.Game.GrantLoot(LootChest.ChestLootBoxKey(keys[keys.Length - 1], 200));
            context.Game.GrantLoot(LootChest.ChestLootBoxKey(keys[keys.Length - 2], 80));
            Assert.Equal(new[] { 200.0, 50.0 }, LootboxUtil.GetMaxKeysToOpen(context.Game).Select(key => (double)key.dropCount));

            // The loot-box HUD tap lists the keys held; "open all" opens those 250, closes the list and lists what they gave.
            // Its close button shuts that list; a second "open all" opens the 30 left and lists them alone.
            global::Miraren.View.OverlaySubView overlays = MetaManager.MetaView.GetSubView<global::Miraren.View.OverlaySubView>();
            global::Miraren.AdorableGarden.View.LootBoxResultsView resultsView = null;
            // Each pass gives the key total expected after that open-all: 30 after the first,
            // which opens 250 of the 280, and 0 after the second.
            foreach (double left in new[] { 30.0, 0 })
            {
                // On the second pass this closes the results list from the first pass, so
                // Assert.Single below finds only the new one.
                resultsView?.CloseButton.onClick.Invoke();
                context.View.GetSubView<global::Miraren.AdorableGarden.View.HeadsUpDisplaySubView>().GetButton<global::Miraren.AdorableGarden.View.LootBoxHudButton>().button.onClick.Invoke();
                global::Miraren.AdorableGarden.View.LootBoxSelectView select = overlays.GetOpenedOverlay<global::Miraren.AdorableGarden.View.LootBoxSelectView>();
                // The select overlay must close once the multi-open runs, and exactly one results
                // overlay must be open with at least one active cell.
                select.multiOpenButton.onClick.Invoke();
                Frame();
                Assert.False(select.IsOpen);
                resultsView = Assert.Single(overlays.GetAllOpenedOverlays().OfType<global::Miraren.AdorableGarden.View.LootBoxResultsView>());
                Assert.NotEmpty(resultsView.lootScroller.GetActiveCells());
                Assert.Equal(left, keys.Sum(key => (double)context.Game.GetResourceCount(key)));
            }
        }

        [Fact]
        public void SH_33_GearRarityAndPerkText()
        {
            Assert.Equal(GearRarity.gold, GearUtil.SpecTypeToGearRarity(GardenSpecType.season_gear_c_drop));
            Assert.Equal(GearRarity.dull, GearUtil.SpecTypeToGearRarity(GardenSpecType.Coin));
            // A perk value of 0.25 is shown through the AddPercent term with 25 as its only
            // parameter.
            StringParamLoc percent = GearUtil.PerkValueToString(0.25);
            Assert.Equal("Common/AddPercent", percent.term);
            Assert.Equal(25, Assert.Single(percent.parameters));
            // An unknown prop1 on a perk chest makes the description lookup throw.
            Assert.Throws<UnityException>(() => GearUtil.GetGearPerkDescription(new LootChest(GardenSpecType.global_office_bonus, 0.1) { prop1 = "Bogus" }));
        }

        [Fact]
        public void SH_34_SlotScoreIsItsTwoBestGear()
        {
            GearManager gears = StartGarden().Game.gearManager;
            GearTemplate.Register(new GearTemplate { templateId = "SH34WeaponGearTemplate", slot = GearSlot.weapon, rarity = GearRarity.COMMON });
            foreach (int lvl in new[] { 0, 4, 2 })
            {
                // Three weapon gears are added at levels 0, 4 and 2.
                gears.CreateAndAddNewGear("SH34WeaponGearTemplate").lvl = lvl;
            }
            Assert.Equal(new[] { 0.03, 0.07, 0.05 }, gears.GetGidsBySlot(GearSlot.weapon).Select(gid => Math.Round((double)GearUtil.GetGearScore(gears.GetGear(gid)), 4)));
            // The slot score 0.12 is the sum of the two highest gear scores, 0.07 and 0.05. The
            // level 0 gear's 0.03 is left out.
            Assert.Equal(0.12, (double)GearUtil.GetGearScore(gears), 4);
            StartTests.RemoveTemplates(typeof(GearTemplate), "SH34WeaponGearTemplate");
        }

        [Fact]
        public void SH_34_AnEquippedHalosWorkerSpeedPerkCounts()
        {
            // The body runs through StartTests.Run, which wraps the garden start after the guides.
            StartTests.Run(() =>
            {
                GardenGame game = StartTests.StartGardenAfterGuides().context.Game;
                GearTemplate.Register(new GearTemplate { templateId = "SH34HaloGearTemplate", slot = GearSlot.halo, rarity = GearRarity.COMMON, secondaryEfx = new[] { new LootChest(GardenSpecType.GEAR_GLOBAL_SPEED, 0.5) { prop1 = "Worker" } } });
                // With no gear equipped the Worker speed perk value is 1.0, and equipping the halo
                // adds its 0.5 secondary effect, for 1.5.
                Assert.Equal(1.0, (double)GearUtil.GetGearPerkValue(game, GardenSpecType.GEAR_GLOBAL_SPEED, "Worker"));

                game.EquipGear(0, game.CreateNewGear("SH34HaloGearTemplate").gid, GearSlot.halo);
                Assert.Equal(1.5, (double)GearUtil.GetGearPerkValue(game, GardenSpecType.GEAR_GLOBAL_SPEED, "Worker"));
                StartTests.RemoveTemplates(typeof(GearTemplate), "SH34HaloGearTemplate");
            });
        }

        [Fact]
        public void SH_35_PerkValues()
        {
            StringParamLoc time = PerkUtil.GetPerkValue(new LootChest(GardenSpecType.PerkCharReward, 2));
            Assert.Equal("Perks/ValueAddTime", time.term);
            // A char-reward perk with a value of 2 is shown as an added time whose parameter is
            // 10.
            Assert.Equal(10d, (double)(IdleNum)Assert.Single(time.parameters));
            StringParamLoc percent = PerkUtil.GetPerkValue(new LootChest(GardenSpecType.PerkGardenLvl, 0.25));
            Assert.Equal("Common/AddPercent", percent.term);
            Assert.Equal(25, Assert.Single(percent.parameters));
        }

        [Fact]
        public void SH_37_BaseSkinIsTheBasicOne()
        {
            SkinData.Add(new SkinData("ChefRare", "SH37StaffUnitData", SkinData.Rarity.Rare));
            SkinData.Add(new SkinData("ChefBasic", "SH37StaffUnitData", SkinData.Rarity.Basic));
            // Between a Rare and a Basic skin for the same staff, the Basic one is chosen as the
            // base.
            Assert.Equal("ChefBasic", StaffUtil.GetBaseSkinForStaff("SH37StaffUnitData"));

            // The cafe's starting staff are hired in their Basic skins.
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGame game = StartTests.NewCafeScene().game;
            // The starting chef and the promoter are both hired in their base skins.
            Assert.Equal("ChefBaseSkinData", game.staffManager.Get("ChefStaffUnitData").skinId);
            Assert.Equal("PromoterBaseSkinData", game.staffManager.Get(CoreGameSettings.GetSettings().staffPromoterTemplateId).skinId);
            // A waiter hired later wears its own.
            Assert.Equal("WaiterBaseSkinData", game.UnlockStaff("WaiterStaffUnitData").skinId);
            StartTests.RemoveTemplates(typeof(SkinData), "ChefRare", "ChefBasic");
        }

        [Fact]
        public void SH_38_HouseNamesAndDecorRules()
        {
            Assert.Equal("HouseType/Request", (string)HouseViewUtil.GetHouseName(HouseType.Request));
            Assert.Equal("", (string)HouseViewUtil.GetHouseName(HouseType.Event));
            // Flooring decor cannot be moved.
            Assert.False(HouseViewUtil.IsCanMoveDecor(HouseDecorType.Flooring));
            // A tag string that matches nothing maps to None.
            Assert.Equal(global::Miraren.AdorableGarden.HouseDecorTags.None, HouseViewUtil.StringToHouseDecorTag("bogus"));
        }

        [Fact]
        public void SH_39_UnitPlacementIdAndDecorSize()
        {
            // The placement id is numbered from 1, so index 2 gives "Placement_Unit3".
            Assert.Equal("Placement_Unit3", HouseViewUtil.GetUnitPlacementId(2));
            // A 200 by 50 pixel sprite at 100 pixels per unit. With no decor data and 64 passed
            // in, the world size is expected to be 2.0 by 0.64.
            Sprite sprite = Sprite.Create(new Texture2D(200, 50), new Rect(0, 0, 200, 50), new Vector2(0.5f, 0.5f), 100);
            Vector2 size = HouseViewUtil.GetDecorWorldSize(null, sprite, 64);
            Assert.Equal(2.0f, size.x, 4);
            Assert.Equal(0.64f, size.y, 4);
        }

        [Fact]
        public void SH_40_DuplicateMilestoneChaptersAreRejected()
        {
            // The generator list is a private static field, so it is read and replaced through
            // reflection, and the shipped list must first pass verification.
            var field = typeof(global::Miraren.AdorableGarden.AI.SkyOfferGenerator).GetField("gardenGenerators", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var generators = (global::Miraren.AdorableGarden.AI.SkyOfferGenerator[])field.GetValue(null);
            ExporterVerify.LogicProjectExporterVerifyOffers();
            try
            {
                // Both generators are given chapter 3 and step 2, so verification must fail with a
                // message ending in that duplicate pair.
                field.SetValue(null, new global::Miraren.AdorableGarden.AI.SkyOfferGenerator[] { new global::Miraren.AdorableGarden.AI.SkyOfferMilestoneEpicBoxGenerator(3, 2), new global::Miraren.AdorableGarden.AI.SkyOfferMilestoneLegendaryBoxGenerator(3, 2) });
                UnityException e = Assert.Throws<UnityException>(() => ExporterVerify.LogicProjectExporterVerifyOffers());
                Assert.EndsWith("Has Duplicates: 3.2", e.Message);
            }
            finally
            {
                // The shipped array is put back even if an assert fails, so other tests see the
                // real generators.
                field.SetValue(null, generators);
            }
        }

        [Fact]
        public void SH_48_NotificationsRebuiltOnlyInBootOrLobby()
        {
            StartGarden();
            SkyNotificationsSubManager notifications = MetaManager.instance.GetSubManager<SkyNotificationsSubManager>();
            // In the garden game scene, resuming the app does not schedule anything, even after
            // ten frames.
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.GardenGame);
            LocalNotificationCenter.CancelAll();
            notifications.OnApplicationResume();
            for (int i = 0; i < 10; i++)
            {
                Frame();
            }
            Assert.Empty(LocalNotificationCenter.Scheduled);

            // After switching to the lobby scene and running 30 frames, two notifications are
            // scheduled. One is at least about 3 hours away and the other at least about 12 hours
            // away.
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.SCENE_LOBBY);
            for (int i = 0; i < 30; i++)
            {
                Frame();
            }
            DateTime now = DateTime.Now;
            var times = LocalNotificationCenter.Scheduled.Select(n => (n.fireTime - now).TotalHours).ToArray();
            Assert.Equal(2, times.Length);
            Assert.InRange(times[0], 2.99, 1000);
            Assert.InRange(times[1], 11.99, 1000);
            // The countdown to the next notification update has been reset to one minute, allowing
            // for elapsed frame time.
            Assert.InRange(notifications.secTillNextNotificationsUpdate, 59, 60);
        }

        [Fact]
        public void SH_36_AvatarIndexAndStaffBonuses()
        {
            // The neighbor partner template maps to avatar index 3, and a template that is not an
            // avatar gives -1.
            Assert.Equal(3, UnitUtil.GetAvatarIndexFromTemplateId("AvatarNeighborPartnerUnitTemplate"));
            Assert.Equal(-1, UnitUtil.GetAvatarIndexFromTemplateId("Investor001UnitTemplate"));
            // The shipped epic gardener's bonuses: harvest speed 0.3 and profit x2; a common gardener has none.
            GardenStartTemplates.Register();
            Unit unit = new Unit(1, "Gardener006StaffUnitTemplate");
            // The epic gardener's harvest speed bonus of 0.3 on a base of 1 gives 1.3, and its
            // profit multiplier is 2. Its move speed and the common gardener's profit stay at 1.
            Assert.Equal(1.3f, UnitUtil.GetUnitHarvestSpd(unit), 4);
            Assert.Equal(2f, UnitUtil.GetUnitProfitMul(unit));
            Assert.Equal(1f, UnitUtil.GetUnitBaseMoveSpeed(unit));
            Assert.Equal(1f, UnitUtil.GetUnitProfitMul(new Unit(2, "Gardener001StaffUnitTemplate")));
            // Asking for a bonus tip chance with a spec type that is not a tip type throws.
            Assert.Throws<UnityException>(() => UnitUtil.GetUnitBonusTipChance(unit, GardenSpecType.PerksUnitProfitMul));
            Assert.Equal("LimitedTimeGuest/SailorRheaTip", UnitUtil.GetUnitBattlePassDialogTip(UnitUtil.LIMITED_TIME_GUEST_ID_SAILOR_RHEA));
            // The sailor guest has a battle pass dialog tip, while the camping rabbit guest has
            // none and gets null.
            Assert.Null(UnitUtil.GetUnitBattlePassDialogTip(UnitUtil.GUEST_ID_CAMPING_RABBIT));
            Assert.Equal("Cutscene_Chef_Angry", UnitUtil.STAFF_SPRITE_CHEF_ANGRY.spriteName);
        }

        [Fact]
        public void SH_41_TemplateIdConstants()
        {
            Assert.Equal("CrateItemTemplate", ItemUtil.ITEM_ID_CRATE);
            Assert.Equal("CafeTruckDecorSlotData", DecorUtil.DECOR_SLOT_CAFE_TRUCK_ID);
        }
    }
}
