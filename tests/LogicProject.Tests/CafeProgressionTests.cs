/*
 * Drives the cafe game without a screen through xUnit. Each test starts a scene, moves time
 * forward with EngineLoop.RunFrame, presses buttons by invoking their onClick, and checks the
 * model, the AI sub controllers and the front overlay of UIOverlayController. The cases cover
 * treasure hunt maps and digs, the room camera, quests and the battle pass, decor lists and sets,
 * room unlocks, guided tasks, story chapters and the special guests' mini-games. Scenes come from
 * the starters here or from StartTests, CafeStoreHudTests and CafeEventsTests, and the
 * special-guest cases chain BringSpecialGuest, Tap and the guests' confirm dialogs. The engine
 * loop, MetaManager, overlay controller, settings and template data are shared static state, so
 * the scene tests call EngineLoop.Reset at their end, and the tests that swap settings, unlock
 * requirements or ad flags set them back in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.TravellersCafe;
using Miraren;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    /// <summary>
    /// Holds no fields of its own. Everything a test needs between steps lives in the scene it
    /// starts, in the shared singletons, or in locals and closures inside the test.
    /// </summary>
    public class CafeProgressionTests
    {
        /// <summary>
        /// Resets the engine loop, adds a GameObject carrying the global MetaManager component,
        /// then returns the scene from StartTests.StartBuiltCafe. The order matches
        /// StartCafeWithMeta, so the MetaManager exists before the scene root starts.
        /// </summary>
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        /// <summary>
        /// As the Player starts the cafe: the MetaManager first, then the scene root.
        /// </summary>
        static CoreGameScene StartCafeWithMeta()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        [Fact]
        public void TreasureHuntMapSpotsDoNotOverlapAndTheLastRolledTypeFallsBackToItsBaseWeight()
        {
            CoreGameScene scene = StartCafe();
            TreasureHuntMap updated = null;
            // updated keeps the map passed with the update event, so the test can check that the
            // event carried the manager's own map object and not a copy.
            scene.game.ModelEventTreasureHuntMapUpdated += data => updated = data.map;

            // Generation goes through the AI sub controller and not through the manager. No frame
            // runs before the asserts, so the update event must fire during this call.
            scene.ai.GetSubController<TreasureHuntSubController>().GenerateTreasureHuntMap();

            TreasureHuntManager manager = scene.game.treasureHuntManager;
            TreasureHuntMap map = manager.treasureHuntMap;
            Assert.Same(map, updated);
            // The counts are drawn from ranges: 4 or 5 dig spots and 2 to 4 decors. The map's
            // templateId must also name existing map data.
            Assert.InRange(map.digSpots.Count, 4, 5);
            Assert.InRange(map.decors.Count, 2, 4);
            Assert.NotNull(TreasureHuntMapData.GetMapDataById(map.templateId));
            // Each spot's instanceId equals its index in digSpots, and no spot may intersect any
            // decor. Every spot and decor pair is checked.
            for (int i = 0; i < map.digSpots.Count; i++)
            {
                Assert.Equal(i, map.digSpots[i].instanceId);
                foreach (TreasureHuntDecor decor in map.decors)
                {
                    Assert.False(map.digSpots[i].IsIntersecting(decor));
                }
            }
            // The type of the spot rolled last must have its weight back at the settings' base
            // value. The weights of the types rolled earlier are not checked.
            var last = map.digSpots[map.digSpots.Count - 1].specType;
            Assert.Equal(TreasureHuntSettings.GetSettings().GetDigBaseWeight(last), manager.GetWeight(last).weight);
            EngineLoop.Reset();
        }

        [Fact]
        public void RoomCameraGlidesToTheNewRoomAndStopsThere()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            RoomCameraScroller scroller = rooms.roomScroller;
            // The camera starts centred on the cafe room. Positions are compared as Vector2, so
            // the camera's z takes no part.
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.cafeRoomId), (Vector2)scroller.roomCamera.transform.position);

            scroller.SetRoom(scene.view, settings.campRoomId, false);
            // Runs 1/30 s frames while isScrolling holds, up to 120 frames, which is four seconds
            // of game time. A glide that never stops fails the asserts below instead of hanging
            // the test.
            for (int i = 0; i < 120 && scroller.isScrolling; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }

            Assert.False(scroller.isScrolling);
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.campRoomId), (Vector2)scroller.roomCamera.transform.position);
            // An unknown room id leaves the camera on the camp room, shown by the unchanged
            // position.
            scroller.SetRoom(scene.view, "NoSuchRoomData", true);
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.campRoomId), (Vector2)scroller.roomCamera.transform.position);
            EngineLoop.Reset();
        }

        [Fact]
        public void BreadPlacedQuestsCountEachAddedBreadUpToTheirTarget()
        {
            CoreGameScene scene = StartCafe();
            // Two quests of different types: the BreadPlaced quest with target 2, and a BakeBread
            // quest with target 1 that added bread must not touch.
            Quest breadQuest = new Quest { questType = QuestType.BreadPlaced, target = 2 };
            Quest bakeQuest = new Quest { questType = QuestType.BakeBread, target = 1 };
            scene.game.AddQuest(breadQuest);
            scene.game.AddQuest(bakeQuest);
            var handler = new ModelEventBreadAddedAIHandler();
            // The test wires the AI handler to the model event itself, so each AddBread call runs
            // the handler with the AI context.
            scene.game.ModelEventBreadAdded += data => handler.Execute(scene.ai.context, data);

            // Three breads against a target of 2. The count stops at 2 instead of reaching 3, and
            // the bake quest stays at 0.
            for (int i = 0; i < 3; i++)
            {
                scene.game.AddBread(new Bread { breadId = "Bread" + i });
            }

            Assert.Equal(2, breadQuest.count);
            Assert.Equal(0, bakeQuest.count);
            EngineLoop.Reset();
        }

        [Fact]
        public void AStoryPauseLockHoldsTheGuestsUntilReleased()
        {
            CoreGameScene scene = StartCafe();
            // A rabbit guest is created, entered into the cafe room and registered in the AI's
            // instance-to-unit map, so the AI loop can reach its actions.
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            scene.game.GetRoomByTemplateId(CoreGameSettings.GetSettings().cafeRoomId).UnitEnterRoom(unit);
            AIUnit guest = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, guest);
            // A cook action of 0.2 s, which the two 0.5 s frames after the release do finish.
            AIActionCook cook = new AIActionCook(0.2f, "PancakeRecipeData");
            guest.AddAiAction(cook);
            // The lock is keyed by its string. DecPauseLock with the same key releases it, and the
            // same two frames that did nothing under the lock then finish the cook.
            scene.ai.IncPauseLock("StoryBeat");
            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.5f);
            Assert.NotEqual(AIActionStatus.Done, cook.status);
            scene.ai.DecPauseLock("StoryBeat");
            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.5f);
            Assert.Equal(AIActionStatus.Done, cook.status);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_34_DailyQuestsOpenWithAClaimQuestAndShareTwelveQuestPoints()
        {
            // The built cafe's decors give more than the battle pass's 50 stars, which the quests wait for.
            CoreGameScene scene = StartCafe();
            // Marking the last basic tutorial complete and then running one 0.3 s frame is enough
            // for the quest manager to fill its list.
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            scene.game.SetTutorialComplete(settings.lastBasicTutorialId);

            EngineLoop.RunFrame(0.3f);

            var quests = scene.game.questManager.quests;
            // Quest 0 is the claim quest, already at 1 of 1, with a first reward of 30 battle pass
            // points.
            Assert.Equal(QuestType.BcpClaim, quests[0].questType);
            Assert.Equal(1, quests[0].count);
            Assert.Equal(1, quests[0].target);
            Assert.Equal(SpecType.BATTLE_PASS_POINT, quests[0].rewards[0].specType);
            Assert.Equal(30, quests[0].rewards[0].dropCount.RoundToInt());
            int questPoints = 0;
            // Each remaining quest's last reward is battle pass points between 10 and 40, worth
            // dropCount / 10 quest points. For example, rewards of 30, 40, 20 and 30 add 3 + 4 + 2
            // + 3 = 12. Integer division drops any remainder below ten.
            for (int i = 1; i < quests.Count; i++)
            {
                LootData.Chest passPoints = quests[i].rewards[quests[i].rewards.Length - 1];
                Assert.Equal(SpecType.BATTLE_PASS_POINT, passPoints.specType);
                Assert.InRange(passPoints.dropCount.RoundToInt(), 10, 40);
                questPoints += passPoints.dropCount.RoundToInt() / 10;
            }
            Assert.Equal(12, questPoints);
            // The NumQuestGenerated play stat equals the number of quests, the claim quest
            // included.
            Assert.Equal(quests.Count, scene.game.playerStatsManager.GetStats(PlayStats.NumQuestGenerated));

            // The battle pass screen shows the quests: the claim quest, done, has its claim button, whose tap pays its 30 points.
            int points = scene.game.battlePassManager.GetBattlePassPoints();
            // The points were read before opening the pass screen, so the final assert can require
            // exactly 30 more after the claim tap.
            scene.view.GetSubView<HeadsUpDisplaySubView>().battlePassButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The overlay's first quest anchor holds the claim quest's cell. Its first completed
            // panel is active and carries the claim button.
            QuestCellView claimCell = Assert.IsType<BattlePassOverlay>(UIOverlayController.instance.GetFrontOverlay()).questView.anchorQuestViews[0].GetChild<QuestCellView>();
            Quest claimQuest = quests[0];
            Assert.Same(claimQuest, claimCell.Quest);
            Assert.True(claimCell.completedPanels[0].activeInHierarchy);
            claimCell.completedPanels[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(claimQuest.isRewardClaimed);
            Assert.Equal(points + 30, scene.game.battlePassManager.GetBattlePassPoints());
            EngineLoop.Reset();
        }

        [Fact]
        public void BattlePassTierIsTheLastOneThePointsReachAndAnEndedSeasonCountsNothing()
        {
            BattlePassSeasonData season = BattlePassSeasonData.GetActive();
            // The lookup returns the index of the last tier whose req the points reach. One below
            // tier 0's req gives -1, exactly its req gives 0, 80 short of tier 4 gives 3, and
            // int.MaxValue gives the last index.
            Assert.Equal(-1, season.GetRewardIndexByPoints(season.rewardTiers[0].req - 1));
            Assert.Equal(0, season.GetRewardIndexByPoints(season.rewardTiers[0].req));
            Assert.Equal(3, season.GetRewardIndexByPoints(season.rewardTiers[4].req - 80));
            Assert.Equal(season.rewardTiers.Length - 1, season.GetRewardIndexByPoints(int.MaxValue));

            // A manager built by hand on the active season, holding 420 points and 2 free claims.
            var manager = new BattlePassManager { battlePassId = season.id, battlePassPoints = 420, freeClaimed = 2 };
            Assert.Equal(420, manager.GetBattlePassPoints());
            // Under a season id that is not the active one, the points read 0 and the free claims
            // read -1. Passing false to GetBattlePassPoints still returns the stored 420.
            manager.battlePassId = "EndedSeasonData";
            Assert.Equal(0, manager.GetBattlePassPoints());
            Assert.Equal(-1, manager.GetFreeClaimed());
            Assert.Equal(420, manager.GetBattlePassPoints(false));
        }

        [Fact]
        public void TC_29_ADecorIsListedOnlyForThePlayerAndWhenPurchasableUnlockedOrSharded()
        {
            // A new player's cafe (its tables not built yet) with the tutorials behind the player.
            EngineLoop.Reset();
            // Same start as StartCafe, except that NewCafeScene gives the cafe with its tables not
            // built.
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGameScene scene = StartTests.NewCafeScene();
            // The current tutorial is set to the literal "None", and the tutorial id of each
            // registered tutorial controller is marked complete.
            scene.game.tutorialManager.SetCurTutorial("None");
            TutorialAISubController.controllers.ForEach(c => scene.game.tutorialManager.SetTutorialComplete(c.GetTutorialId()));
            EngineLoop.RunFrame(0.1f);

            // The slot's own decor is sold in its list; the farm one, not sold there, is listed once a shard of it is owned.
            // The fourth table, which no tutorial builds, is the player's own build from the list.
            DecorData table = DecorData.GetDecorById("CafeTable4Decor");
            // CafeTable4Decor is listed. The farm table is not listed until a shard of it is
            // granted, and an unknown id is never listed.
            Assert.True(DecorViewUtil.IsShowDecorInList(scene.game, table.templateId));
            Assert.False(DecorViewUtil.IsShowDecorInList(scene.game, "CafeTable2FarmDecorData"));
            Assert.False(DecorViewUtil.IsShowDecorInList(scene.game, "NoSuchDecor"));
            scene.game.GrantLoot(new LootData.Chest(SpecType.UPGRADE_DECOR, 1, "CafeTable2FarmDecorData"));
            Assert.True(DecorViewUtil.IsShowDecorInList(scene.game, "CafeTable2FarmDecorData"));

            // The empty slot's list opens on its cell's tap, the decor's cell selects it and the buy button takes its cost and builds it.
            Assert.Equal(100, Assert.Single(table.GetCosts(scene.game)).dropCount.RoundToInt());
            // The table has a single cost of 100. ModifyResourceCount adds a delta, so this brings
            // the acorns to exactly 100: with 340 held it adds -240. The 0 acorns after the buy
            // show that the whole cost was taken.
            scene.game.ModifyResourceCount(SpecType.ACORNS, 100 - scene.game.GetResourceCount(SpecType.ACORNS));
            EngineLoop.RunFrame(0.1f);
            scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            DecorUpgradeView upgradeView = Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay());
            // ScrollTo returns the cell for the table's slot, and that cell's name text reads
            // "Cafe Table 4".
            DecorUpgradeCellView cell = upgradeView.ScrollTo(table.decorSlotId);
            Assert.Equal("Cafe Table 4", cell.decorSlotNameText.text);
            cell.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            DecorPurchaseView purchaseView = Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay());
            // The decor's cell is selected before the buy button is pressed. The buy builds the
            // decor at once: the slot reports it unlocked with no frame in between.
            purchaseView.ScrollTo(table.templateId).button.onClick.Invoke();
            purchaseView.buyButton.onClick.Invoke();
            Assert.True(scene.game.GetDecorSlot(table.decorSlotId).IsUnlocked(table.templateId));
            Assert.Equal(0, scene.game.GetResourceCount(SpecType.ACORNS));

            // With every room open, a room's tab lists its slots by name.
            scene = CafeStoreHudTests.StartCafeAfterTutorials();
            EngineLoop.RunFrame(0.1f);
            scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            upgradeView = Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay());
            // The camp tab's index is the camp room id's position in roomTemplateIds. Its toggle
            // is pressed through the Button on it.
            upgradeView.roomTabBar.tabBar.tabToggles[System.Array.IndexOf(upgradeView.roomTemplateIds, CoreGameSettings.GetSettings().campRoomId)].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Contains("Camp Lodge", upgradeView.GetComponentsInChildren<DecorUpgradeCellView>().Select(c => c.decorSlotNameText.text));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_30_ASetWithNoMatchingDecorIsReadyAtOnceAPartlyBuiltSetCountsItsUnlockedItemsAndTheHudButtonOpensAndNamesTheRoomsSet()
        {
            CoreGameScene scene = CafeStoreHudTests.StartCafeAfterTutorials();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            // The cafe's current set is CafeStarterDecorSetTemplateData. It has no items, so it is
            // claimable at once.
            string setId = scene.game.GetCurDecorSetByRoomId(settings.cafeRoomId);
            Assert.Equal("CafeStarterDecorSetTemplateData", setId);
            Assert.Empty(scene.game.GetDecorSetItems(setId));
            Assert.True(scene.game.IsDecorSetReadyToBeClaimed(setId));

            string farmSetId = "CafeFarmDecorSetTemplateData";
            // The farm set: the farm tables, menu and truck the tutorials build.
            List<string> farmDecorIds = new List<string> { "CafeTable2FarmDecorData", "CafeMenuFarmDecorData", "CafeTable3FarmDecorData", "CafeTruckFarmDecorData" };
            // Only the first three of the four farm decors are unlocked, each in its own slot, so
            // the truck stays unbuilt.
            for (int i = 0; i < 3; i++)
            {
                scene.game.GetDecorSlot(DecorData.GetDecorById(farmDecorIds[i]).decorSlotId).UnlockDecor(farmDecorIds[i]);
            }
            DecorSetItem[] items = scene.game.GetDecorSetItems(farmSetId);
            // Both id lists are sorted before the comparison, so the order of items in the set
            // does not matter. Three of the four items then report unlocked, and the set is not
            // claimable.
            Assert.Equal(farmDecorIds.OrderBy(id => id), items.Select(item => item.decorId).OrderBy(id => id));
            Assert.Equal(3, items.Count(item => scene.game.IsDecorUnlocked(item.decorId)));
            Assert.False(scene.game.IsDecorSetReadyToBeClaimed(farmSetId));

            // Back in the cafe (the sanctuary's guide leaves the player there), the HUD's decor set button opens the sets on the
            // cafe's tab and its set; shown the farm set, each of its decors stands at its place, 3 of 4 built.
            EngineLoop.RunFrame(0.1f);
            // The current room is set to the cafe before the HUD button is pressed, so the overlay
            // opens on the cafe's tab with the cafe's empty set.
            scene.game.SetCurRoomId(settings.cafeRoomId);
            scene.view.GetSubView<HeadsUpDisplaySubView>().GetComponentInChildren<DecorSetButtonView>().button.onClick.Invoke();
            DecorSetOverlay overlay = Assert.IsType<DecorSetOverlay>(UIOverlayController.instance.GetFrontOverlay());
            Assert.Equal(settings.cafeRoomId, overlay.roomTemplateIds[overlay.CurTabIndex]);
            Assert.Empty(overlay.GetComponentInChildren<DecorSetView>().DecorSetItems);
            // Initialize is called directly to show the farm set on the cafe's tab. Its four items
            // each sit under a PlacementPoint, and the progress bar reads 3.
            overlay.Initialize(scene.game, scene.view, settings.cafeRoomId, farmSetId);
            DecorSetView setView = overlay.GetComponentInChildren<DecorSetView>();
            Assert.Equal(4, setView.DecorSetItems.Count);
            Assert.All(setView.DecorSetItems, item => Assert.NotNull(item.GetComponentInParent<PlacementPoint>()));
            Assert.Equal(3, setView.setProgressBar.GetValue());

            // The camp's tab shows the camp's set in its own view, with none of the cafe's decors.
            int campTab = System.Array.IndexOf(overlay.roomTemplateIds, settings.campRoomId);
            // setView is fetched again after the tab press. It names the camp's set by its id, and
            // the overlay holds two item views.
            overlay.roomTabBar.tabToggles[campTab].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            setView = overlay.GetComponentInChildren<DecorSetView>();
            Assert.Equal(campTab, overlay.CurTabIndex);
            Assert.Equal(scene.game.GetCurDecorSetByRoomId(settings.campRoomId), setView.setNameText.text);
            Assert.Equal(2, overlay.GetComponentsInChildren<DecorSetItemView>().Length);

            // The room camera's taps to the bakery, then past the cafe to the camp: the button names each room's set.
            overlay.CloseButton.onClick.Invoke();
            RoomCameraScroller roomCamera = scene.view.GetSubView<RoomsSubView>().roomScroller;
            DecorSetButtonView setButton = scene.view.GetSubView<HeadsUpDisplaySubView>().GetComponentInChildren<DecorSetButtonView>();
            // Right, then left twice. Ten 0.1 s frames after each tap let the camera arrive before
            // the button's text is compared with the name of the set of the current room.
            foreach (UnityEngine.UI.Button tap in new[] { roomCamera.rightButton, roomCamera.leftButton, roomCamera.leftButton })
            {
                tap.onClick.Invoke();
                for (int i = 0; i < 10; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.Equal(DecorSetData.GetDecorSetDataById(scene.game.GetCurDecorSetByRoomId(scene.game.CurRoomId)).name, setButton.setNameText.text);
            }
            // Two left taps from the bakery end on the camp.
            Assert.Equal(settings.campRoomId, scene.game.CurRoomId);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_31_RoomsWithAnUnlockedDecorAreUnlockedAndScrollingStopsAtTheLastRoom()
        {
            // CafeEventsTests plays the basic tutorials through their taps, so the cafe is open
            // and its farm decors are built.
            CoreGameScene scene = CafeEventsTests.TapThroughTheBasicTutorials();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            Assert.True(scene.game.IsRoomUnlocked(settings.cafeRoomId));
            Assert.False(rooms.GetRoomViewByTemplateId(settings.cafeRoomId).roomLockView.unlockButton.gameObject.activeInHierarchy);
            Assert.True(scene.game.GetDecorSlot("CafeTable2DecorSlotData").CountNumPlayerDecorsUnlocked() > 0);
            // The acorns are read before the unlock event is sent for the already open cafe. The
            // same count afterwards shows that a second unlock costs nothing.
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            scene.view.OnViewEvent(EventDataPool.instance.GetViewEventUnlockRoomClickedData(settings.cafeRoomId));
            Assert.Equal(acorns, scene.game.GetResourceCount(SpecType.ACORNS));

            // Left from the cafe reaches the camp, where the left button is hidden because the
            // camp is the last room that way.
            rooms.roomScroller.leftButton.onClick.Invoke();
            Assert.Equal(settings.campRoomId, scene.game.CurRoomId);
            Assert.False(rooms.roomScroller.leftButton.gameObject.activeSelf);
            // The camp's lock asks for 4 stars, which the basic tutorials' four farm builds give; its unlock button unlocks it.
            Assert.Equal(4, scene.game.CountPerkValue(SpecType.Stars).RoundToInt());
            // The camp is still locked even though the 4 stars are there. Its lock view's unlock
            // button is what unlocks it.
            Assert.False(scene.game.IsRoomUnlocked(settings.campRoomId));
            rooms.GetRoomViewByTemplateId(settings.campRoomId).roomLockView.unlockButton.onClick.Invoke();
            Assert.True(scene.game.IsRoomUnlocked(settings.campRoomId));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_35_TheBattlePassTapOpensTheTiersTiersAreClaimedInOrderGemsFillTheGapToTheNextTierAndItsOfferAsksTheStore()
        {
            // The built cafe's decors give more than the 50 stars that open the pass.
            CoreGameScene scene = CafeStoreHudTests.StartCafeAfterTutorials();
            // One 0.1 s frame and a direct OnUpdateFourFPS call put the active season on the
            // manager before the 420 points are added.
            BattlePassAISubController pass = scene.ai.GetSubController<BattlePassAISubController>();
            EngineLoop.RunFrame(0.1f);
            pass.OnUpdateFourFPS();
            Assert.Equal(BattlePassSeasonData.GetActive().id, scene.game.battlePassManager.battlePassId);
            scene.game.ModifyBattlePassPoints(420, "Test");

            // Tier 1 cannot be claimed before tier 0: ClaimTierRewards throws a UnityException.
            Assert.Throws<UnityException>(() => pass.ClaimTierRewards(1, false));
            scene.view.GetSubView<HeadsUpDisplaySubView>().battlePassButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            BattlePassOverlay overlay = Assert.IsType<BattlePassOverlay>(UIOverlayController.instance.GetFrontOverlay());
            BattlePassItemCellView[] cells = overlay.GetComponentsInChildren<BattlePassItemCellView>();
            // Cells are matched by RewardTierIndex and not by their order among the children.
            BattlePassItemCellView first = cells.First(cell => cell.RewardTierIndex == 0);
            // Without the pass the premium claim button is not shown; the free one is, and its tap claims the tier.
            Assert.False(first.premClaimButton.gameObject.activeInHierarchy);
            Assert.True(first.freeClaimButton.gameObject.activeInHierarchy);
            first.freeClaimButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // After the tap, the free claims read 0 (the first tier's index) and the premium
            // claims stay at -1. Tier 1's free button now shows, so tiers open one at a time.
            Assert.Equal(0, scene.game.battlePassManager.GetFreeClaimed());
            Assert.Equal(-1, scene.game.battlePassManager.GetPremClaimed());
            Assert.True(cells.First(cell => cell.RewardTierIndex == 1).freeClaimButton.gameObject.activeInHierarchy);

            // Only the tier in progress shows an unlock button, which asks in a dialog showing its OK's label (the swapped
            // Cancel) and its cost, 20 gems, and its OK buys the 80 points left with gems.
            CafeStoreHudTests.BuyGems(scene);
            // Gems are bought first through CafeStoreHudTests.BuyGems. With 420 points, tier 4 is
            // the tier in progress, and it is the only cell whose unlock button is active.
            BattlePassItemCellView inProgress = cells.First(cell => cell.RewardTierIndex == 4);
            Assert.Same(inProgress, Assert.Single(cells, cell => cell.unlockTierButton.gameObject.activeInHierarchy));
            inProgress.unlockTierButton.onClick.Invoke();
            global::Miraren.UI.UIOverlayDialog unlock = Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay());
            Assert.Equal(I2.Loc.ScriptLocalization.Word.Cancel, unlock.dialog.acceptButton.buttonText.text);
            // The cost shown is the gem icon with a count of 20.
            Assert.Equal("Icon_Gem", unlock.uiCost.info.Find<UIResourceInfoIcon>().rndr.sprite.spriteName);
            Assert.Equal(20, unlock.uiCost.info.Find<UIResourceInfoCount>().countText.Value);
            unlock.dialog.acceptButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The 420 points held plus the 80 bought give the 500 asserted.
            Assert.Equal(500, scene.game.battlePassManager.GetBattlePassPoints());

            // Closed by its close and opened again, the pass's purchase button opens its offer, whose buy button asks the store;
            // it answers unpaid and the offer closes.
            overlay.CloseButton.onClick.Invoke();
            scene.view.GetSubView<HeadsUpDisplaySubView>().battlePassButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            overlay = Assert.IsType<BattlePassOverlay>(UIOverlayController.instance.GetFrontOverlay());
            overlay.battlePassView.battlePassPurchaseButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<BattlePassPurchaseDialog>(UIOverlayController.instance.GetFrontOverlay()).purchaseButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // Once the purchase dialog closes, the battle pass overlay is in front again.
            Assert.Same(overlay, UIOverlayController.instance.GetFrontOverlay());

            EngineLoop.Reset();
        }

        [Fact]
        public void TC_37_TheLodgeTapOpensTheMapADigSpotTapDigsItAndAutoDigTakesTheSmallestOfPerkCookiesAndDigsLeft()
        {
            CoreGameScene scene = CafeStoreHudTests.StartCafeAfterTutorials();
            // Adds ten cookies and three spades and records one dig for another map id. These are
            // the inputs the auto dig count is taken from.
            scene.game.ModifyResourceCount(SpecType.Cookie, 10);
            scene.game.ModifyResourceCount(SpecType.SPADE, 3);
            scene.game.ModifyPlayStats(PlayStats.TreasureHuntDigCounts, 1, "EarlierMap");
            EngineLoop.RunFrame(0.1f);
            SelectableObject lodge = scene.view.GetDecorSlotView(CoreGameSettings.GetSettings().campLodgeDecorSlotId).selectableObj;
            // A pointer down followed by a pointer up on the lodge's selectable object stands for
            // a tap. Five 0.1 s frames let the treasure hunt overlay open.
            lodge.OnPointerDown();
            lodge.OnPointerUp();
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            TreasureHuntOverlay overlay = Assert.IsType<TreasureHuntOverlay>(UIOverlayController.instance.GetFrontOverlay());
            TreasureHuntMap map = scene.game.treasureHuntManager.treasureHuntMap;
            // Before any dig the auto dig count is 3, and after one dig it is 2.
            Assert.Equal(3, TreasureHuntMapController.CalcAutoDigCount(scene.ai.context));
            TreasureHuntDigSpot spot = map.digSpots[0];
            // The first spot's type is set to Gem before the spot is dug. Its view is found by
            // comparing its digSpot reference.
            spot.specType = SpecType.Gem;
            overlay.mapView.digSpotViews.First(view => view.digSpot == spot).button.onClick.Invoke();
            // Thirty frames, three seconds of game time, let the dig finish and its result land in
            // digResult.
            for (int i = 0; i < 30; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.NotNull(spot.digResult);

            Assert.Equal(2, TreasureHuntMapController.CalcAutoDigCount(scene.ai.context));
            // The dig took one spade (the lodge's perk).
            Assert.Equal(2, scene.game.GetResourceCount(SpecType.SPADE));

            // The auto dig panel's tap digs the map's last two spots; the claim-all dialog's claim plays the ad, claims
            // what the map revealed and makes a new map, and the map takes taps again.
            overlay.autoDigPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // The loot screens are tapped through until the claim-all dialog is in front. The
            // overlay's input blocker is then off.
            TapScreenUntil(() => UIOverlayController.instance.GetFrontOverlay() is TreasureHuntClaimAllDialog);
            Assert.False(overlay.inputBlocker.activeSelf);
            TreasureHuntClaimAllDialog claimAll = (TreasureHuntClaimAllDialog)UIOverlayController.instance.GetFrontOverlay();
            claimAll.claimButton.onClick.Invoke();
            // The claim tap ends when the manager holds a new map object. Every spot of the old
            // map is then claimed and the dialog is closed.
            TapScreenUntil(() => scene.game.treasureHuntManager.treasureHuntMap != map);
            Assert.True(map.digSpots.All(digSpot => digSpot.isClaimed));
            Assert.False(claimAll.isOpen);
            EngineLoop.Reset();
        }

        /// <summary>
        /// Taps the screen (a touch, then none) frame by frame until the condition holds, as a player taps through the
        /// loot that opens.
        /// </summary>
        internal static void TapScreenUntil(System.Func<bool> condition)
        {
            // Runs up to 60 rounds of two 0.1 s frames, twelve seconds of game time. The condition
            // is checked before each round, so a condition that already holds taps nothing. The
            // final assert fails the test if 60 rounds were not enough.
            for (int i = 0; i < 60 && !condition(); i++)
            {
                // One Began touch for a frame and then an empty array, so each round counts as one
                // separate tap and not as a held touch.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(condition());
        }

        [Fact]
        public void TC_32_AScriptedTaskComesFirstAndARoomTaskPaysTwiceItsStars()
        {
            CoreGameScene scene = StartCafeWithMeta();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            RoomData sanctuary = RoomData.GetRoomByTemplateId(settings.sanctuaryRoomId);
            // Every sanctuary slot loses its unlocked decors, so the sanctuary has none of its own
            // decors.
            foreach (string slotId in sanctuary.decorSlotTemplateIds)
            {
                scene.game.GetDecorSlot(slotId).unlockedDecorIds.Clear();
            }
            // The player has built the cafe's farm decors, a star each: enough for the sanctuary's 4 stars.
            foreach (string slotName in new[] { "CafeTable2", "CafeMenu", "CafeTable3", "CafeTruck" })
            {
                scene.game.GetDecorSlot(slotName + "DecorSlotData").UnlockDecor(slotName + "FarmDecorData");
            }
            // The perk cache is cleared after the decor changes, as the tests here do after each
            // perk change, so the stars are counted again from the new unlocks.
            scene.game.partialPerkCache.Clear();
            // Every story of chapter 7 is marked done.
            scene.game.SetLastCompletedStoryChapter(7, StoryData.GetStoriesByChapter(7).Length);
            // A scripted task to unlock the already open cafe, paying 1 gem, becomes the only
            // guided task. The finally block sets the list back to an empty array for the other
            // tests.
            settings.guidedTasks = new GuidedTask[] { new GuidedTaskUnlockRoom(settings.cafeRoomId, LootData.Chest.ChestGems(1)) { uid = "ScriptedCafeTask" } };
            try
            {
                // Two 0.2 s frames let the HUD's guided task button take the scripted task, which
                // already counts as complete.
                EngineLoop.RunFrame(0.2f);
                EngineLoop.RunFrame(0.2f);
                GuidedTaskButtonView button = scene.view.GetSubView<HeadsUpDisplaySubView>().guidedTaskButton;
                GuidedTask scripted = button.GuidedTask;
                Assert.Equal("ScriptedCafeTask", scripted.uid);
                Assert.Equal(1, scripted.reward.dropCount.RoundToInt());
                Assert.True(scripted.IsComplete(scene.game));

                button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // The overlay is found under the meta view. Two seconds pass before its button is
                // pressed, and that press completes the scripted task.
                GuidedTaskOverlay overlay = MetaManager.MetaView.GetComponentInChildren<GuidedTaskOverlay>();
                RunSeconds(2f);
                overlay.button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);

                Assert.Contains("ScriptedCafeTask", scene.game.questManager.completedTasks);
                GuidedTaskUnlockRoom roomTask = Assert.IsType<GuidedTaskUnlockRoom>(overlay.GuidedTask);
                Assert.Same(scene.game.questManager.guidedTask, roomTask);
                Assert.Equal(settings.sanctuaryRoomId, roomTask.roomId);
                // After the scripted task comes the room task for the sanctuary. Twice the
                // sanctuary's 4 stars gives its reward of 8.
                Assert.Equal(8, roomTask.reward.dropCount.RoundToInt());
            }
            finally
            {
                settings.guidedTasks = new GuidedTask[0];
                EngineLoop.Reset();
            }
        }

        [Fact]
        public void TC_33_AfterAChapterLastStoryTheNextChapterOpensAndWithNoneLeftItIsNA()
        {
            CoreGameScene scene = StartCafeWithMeta();
            StoryManager stories = scene.game.storyManager;
            StoryBeatAISubController storyBeat = scene.ai.GetSubController<StoryBeatAISubController>();
            Assert.NotNull(storyBeat);

            // The first chapter shows at the campfire: its icon's tap opens the story's screen, titled by the story, whose
            // start button closes it and tells the story.
            scene.game.tutorialManager.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            RunSeconds(1f);
            // After one second, the story manager targets the campfire slot. That slot's story
            // view comp shows the icon that opens the story screen.
            Assert.Equal("CafeCampfireDecorSlotData", stories.targetDecorSlotId);
            scene.view.GetDecorSlotView(stories.targetDecorSlotId).GetDecorViewComp<DecorViewCompStory>().iconInstance.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            StartNextStoryOverlay storyScreen = Assert.IsType<StartNextStoryOverlay>(UIOverlayController.instance.GetFrontOverlay());
            Assert.Equal(StoryData.GetStoryById(stories.nextStoryId).title, storyScreen.storyTitleText.text);
            storyScreen.startButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.False(storyScreen.IsOpen);
            // The start button closes the screen, and the story beat controller holds a running
            // coroutine.
            Assert.NotNull(storyBeat.storyCoroutine);
            // The loop is reset and a new scene is started for the chapter checks.
            EngineLoop.Reset();
            scene = StartCafeWithMeta();
            stories = scene.game.storyManager;
            int chapter2Count = StoryData.GetStoriesByChapter(2).Length;
            // With all but the last story of chapter 2 done, clearing nextStoryId lets the next
            // frame fill it with chapter 2's last story.
            scene.game.SetLastCompletedStoryChapter(2, chapter2Count - 1);
            stories.nextStoryId = null;
            EngineLoop.RunFrame(0.3f);
            Assert.Equal(StoryData.GetStoriesByChapter(2)[chapter2Count - 1].templateId, stories.nextStoryId);

            // With chapter 2 finished, the next story comes from the next chapter, and a target
            // unit with a positive id is chosen.
            scene.game.SetLastCompletedStoryChapter(2, chapter2Count);
            stories.nextStoryId = null;
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("Chap003BestRoomieStoryData", stories.nextStoryId);
            Assert.True(stories.targetUnitId > 0);

            scene.game.SetLastCompletedStoryChapter(7, StoryData.GetStoriesByChapter(7).Length);
            stories.nextStoryId = null;
            // lastTargetUnitId is reset to -1 along with nextStoryId. With chapter 7 finished no
            // story remains, and the id reads "N/A".
            stories.lastTargetUnitId = -1;
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("N/A", stories.nextStoryId);
            EngineLoop.Reset();
        }

        /// <summary>
        /// The cafe started as the Player starts it, past its basic tutorials and the login-reward one, with a
        /// special-guest chance perk of chance.
        /// </summary>
        static CoreGameScene StartCafeForSpecialGuests()
        {
            CoreGameScene scene = StartCafeWithMeta();
            scene.game.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            scene.game.SetTutorialComplete("LoginReward");
            return scene;
        }

        static void RunSeconds(float seconds)
        {
            // Runs 0.1 s frames while the float total stays below seconds, so 2f runs about 20
            // frames. The float rounding of 0.1f can add or drop one frame.
            for (float t = 0; t < seconds; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
            }
        }

        [Fact]
        public void TC_38_GuestsComeOnlyAboveTheChancePerkWithACooldownOfMinutesAndOneStoryGuestAtATime()
        {
            // The entrance's chance (30) lowered to 25 brings none.
            CoreGameScene scene = StartCafeForSpecialGuests();
            // The entrance decor's SpecialGuestChance perk is set to 25 in the shared template
            // data, and the perk cache is cleared so the new value is read. After 25 seconds no
            // special guest has come.
            DecorData.GetDecorById("CafeEntranceDecor").perks.Find(perk => perk.specType == SpecType.SpecialGuestChance).dropCount = 25;
            scene.game.partialPerkCache.Clear();
            AIDispatchSpecialUnit dispatcher = scene.ai.aiSpecialUnits;
            RunSeconds(25f);
            Assert.Empty(dispatcher.unitIds);

            // A fresh scene with the entrance's own chance: within 25 seconds exactly one special
            // guest comes, and its data is SpecialUnitData.
            scene = StartCafeForSpecialGuests();
            dispatcher = scene.ai.aiSpecialUnits;
            RunSeconds(25f);
            Unit guest = scene.game.GetUnitByInstanceId(Assert.Single(dispatcher.unitIds));
            Assert.IsType<SpecialUnitData>(UnitData.GetUnitById(guest.templateId));
            // The cooldown end is kept in the entrance slot's data store as Unix seconds. Minus
            // the server's current time, it lies between 209 and 300 s, which is 3.5 minutes less
            // one second of slack up to 5 minutes.
            long cdUntil = scene.game.GetDecorSlot("CafeEntranceDecorSlotData").GetDataStoreValue("AIDispatchSpecialUnit.cdUntil", 0L);
            Assert.InRange(cdUntil - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds(), 3.5 * 60 - 1, 5 * 60);

            // A story-spawned guest fills the manual capacity, and a second story spawn throws.
            dispatcher.StorySpawnedSpecialUnit(scene.ai.context, "RichmondSpecialUnitData");
            Assert.True(dispatcher.IsAtMaxCapacityManual());
            Assert.Throws<UnityException>(() => dispatcher.StorySpawnedSpecialUnit(scene.ai.context, "NinaSpecialUnitData"));
            EngineLoop.Reset();
        }

        /// <summary>
        /// Lets the special guest guestId (the only one whose requirements are met, and met before) visit, and
        /// returns it once it waits at the cafe for a tap (the dispatcher's cooldown after an earlier visit run out);
        /// the staff, which do not visit, keep their requirements, and the others get theirs back.
        /// </summary>
        internal static Unit BringSpecialGuest(CoreGameScene scene, string guestId)
        {
            // The unlock requirements of every other non-staff special guest are saved in the
            // dictionary and replaced with int.MaxValue gems. The finally block puts each saved
            // array back, even if the frame loop throws.
            Dictionary<SpecialUnitData, LootData.Chest[]> requirements = new Dictionary<SpecialUnitData, LootData.Chest[]>();
            foreach (UnitData data in UnitData.GetAllUnitDatas())
            {
                if (data is SpecialUnitData special && !(data is StaffUnitData) && data.templateId != guestId)
                {
                    requirements[special] = special.unlockRequirements;
                    special.unlockRequirements = new[] { new LootData.Chest(SpecType.GEMS, int.MaxValue) };
                }
            }
            // UnlockGuest marks guestId as met before.
            scene.game.guestsManager.UnlockGuest(guestId);
            Unit guest = null;
            string log;
            try
            {
                // Log collects what is logged while the loop runs, for the Exception check below.
                log = StartTests.Log(() =>
                {
                    // Runs up to 2400 frames of 0.1 s, four minutes of game time, and stops once
                    // the guest is in the wait-for-click state. guest stays null until a unit of
                    // that template exists.
                    for (int i = 0; i < 2400 && !(guest?.unitState is UnitStateSpecialWaitForClick); i++)
                    {
                        EngineLoop.RunFrame(0.1f);
                        guest = scene.game.GetUnitByTemplateId(guestId);
                    }
                });
            }
            finally
            {
                foreach (KeyValuePair<SpecialUnitData, LootData.Chest[]> requirement in requirements)
                {
                    requirement.Key.unlockRequirements = requirement.Value;
                }
            }
            // Meanwhile the plain guests come, each pick finding one.
            Assert.DoesNotContain("Exception", log);
            // Returns null when the guest never reached the waiting state, so callers fail at
            // their first use of it.
            return guest?.unitState is UnitStateSpecialWaitForClick ? guest : null;
        }

        /// <summary>
        /// Taps the unit's view, as a player taps a guest.
        /// </summary>
        internal static void Tap(CoreGameScene scene, Unit unit)
        {
            // Presses the unit view's select button and then runs one 0.1 s frame, so the dialogs
            // the tap opens are in place.
            scene.view.GetUnitView(unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>
        /// Brings the special guest, taps it and accepts its game in the confirm dialog.
        /// </summary>
        static Unit BringAndAcceptSpecialGuest(CoreGameScene scene, string guestId)
        {
            Unit guest = BringSpecialGuest(scene, guestId);
            Tap(scene, guest);
            // Accepts in the meta view's SpecialGuestConfirmDialog. No frame runs between the
            // tap's frame and the accept.
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestConfirmDialog>().acceptButton.onClick.Invoke();
            return guest;
        }

        [Fact]
        public void TC_42_TheStorkHidesThreeGiftsAndClaimingAllWithNoneLeftGivesNothing()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit stork = BringSpecialGuest(scene, "StorkSpecialUnitData");
            // The tap runs inside StartTests.TapDimmedBackground, and the asserts below show the
            // gift dialog still open afterwards.
            StartTests.TapDimmedBackground(() => Tap(scene, stork));

            UnitStateStorkGift gifts = Assert.IsType<UnitStateStorkGift>(stork.unitState);
            // The stork's state holds three loots, and isClaimed tracks them by index.
            Assert.Equal(3, gifts.loots.Length);
            // The stork's view comp asks for the gift dialog: a pick claims that gift, claim-all (after an ad) the rest.
            SpecialGuestStorkGiftDialog dialog = MetaManager.MetaView.GetComponentInChildren<SpecialGuestStorkGiftDialog>();
            // No close before the pick, nor by a tap on the dimmed background: the dialog ends by its answers.
            Assert.False(dialog.CloseButton.gameObject.activeSelf);
            Assert.True(dialog.IsOpen);
            // Button anchor 1 picks gift 1, so after three seconds only index 1 is claimed.
            dialog.buttonAnchors[1].GetChild<SpecialGuestStorkGiftButton>().buttonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            RunSeconds(3f);
            Assert.Equal(new[] { false, true, false }, gifts.isClaimed);
            // The watch-ad button claims the other two. StorkClaimAll then returns an empty
            // result, since none are left.
            dialog.watchAdButtons.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            RunSeconds(3f);
            Assert.Equal(new[] { true, true, true }, gifts.isClaimed);
            Assert.Empty(scene.ai.GetSubController<SpecialUnitSubController>().StorkClaimAll());
            // Its close, shown once the gift is picked, ends the visit: the stork leaves the special guests' slot.
            dialog.CloseButton.onClick.Invoke();
            RunSeconds(1f);
            // Once the close ends the visit, the automatic special-guest slot is free again.
            Assert.False(scene.ai.aiSpecialUnits.IsAtMaxCapacityAuto());
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_43_AFailedAdStartsNothingAndTheWheatLionDrops54FlourIn32Pays()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit lion = BringSpecialGuest(scene, "WheatLionSpecialUnitData");
            // Neither ad source can serve: the agent reports no fill, and the other sub worker's
            // weight drops to zero. The finally block sets both back.
            IronSource.Agent.NoFill = true;
            SkyAdsApplovinSubWorker appLovin = (SkyAdsApplovinSubWorker)MetaManager.instance.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker));
            int appLovinWeight = appLovin.weight;
            appLovin.weight = 0;
            try
            {
                Tap(scene, lion);
                MetaManager.MetaView.GetComponentInChildren<SpecialGuestConfirmDialog>().acceptButton.onClick.Invoke();
                RunSeconds(1f);
                // An accept with no ad leaves the lion out of its perform state.
                Assert.IsNotType<UnitStateWheatLionPerform>(lion.unitState);
            }
            finally
            {
                IronSource.Agent.NoFill = false;
                appLovin.weight = appLovinWeight;
            }
            // With ads working again, the same tap and accept start the performance within half a
            // second.
            Tap(scene, lion);
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestConfirmDialog>().acceptButton.onClick.Invoke();
            RunSeconds(0.5f);
            Assert.IsType<UnitStateWheatLionPerform>(lion.unitState);

            // The payer is a plain rabbit guest made by the AI.
            Unit payer = scene.game.GetUnitByInstanceId(scene.ai.CreateNewGuest("Rabbit01GuestUnitData"));
            // 32 food pays at table pickups 0 to 5 in turn. After each sixth pay (i = 5, 11, 17,
            // 23, 29) 3.2 s pass, and after the others 0.1 s.
            for (int i = 0; i < 32; i++)
            {
                AIUtil.Pay(scene.ai.context, payer, "CafeTablePickup" + (i % 6), new[] { LootData.Chest.ChestAcorn(10) }, "Table", Item.ItemProperty.Food);
                RunSeconds(i % 6 == 5 ? 3.2f : 0.1f);
            }
            RunSeconds(2f);
            // The lion's drops are the items with the WheatLion property: 54 of them, each worth
            // 100.
            var drops = scene.game.itemsManager.items.Values.Where(item => item.prop == Item.ItemProperty.WheatLion).ToList();
            Assert.Equal(54, drops.Count);
            Assert.All(drops, drop => Assert.Equal(100, drop.reward.dropCount.RoundToInt()));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_41_EachMoonRabbitQuestionOffersThreeDishesOnlyTheAnswerMatchesAndAnsweringThemAllEndsTheQuiz()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit rabbit = BringAndAcceptSpecialGuest(scene, "MoonRabbitSpecialUnitData");

            UnitStateMoonRabbit quiz = Assert.IsType<UnitStateMoonRabbit>(rabbit.unitState);
            Assert.Equal(3, quiz.foodRequests.Length);
            // The buff's line lists tell what a question asks about: an ingredient line, an origin
            // line, or otherwise taste.
            BuffMoonRabbit buff = (BuffMoonRabbit)BuffLibrary.GetBuffById("BuffMoonRabbit");
            var kinds = new HashSet<string>();
            foreach (UnitStateMoonRabbit.FoodRequest request in quiz.foodRequests)
            {
                string line = request.requestLine.term;
                string kind = buff.ingredientLines.Contains(line) ? "ingredient" : buff.nationalityLines.Contains(line) ? "origin" : "taste";
                // asked reads that property from a dish, so the dishes can be compared on it
                // alone.
                System.Func<CafeRecipeData, object> asked = kind == "ingredient" ? dish => dish.ingredient : kind == "origin" ? dish => dish.origin : dish => dish.taste;
                CafeRecipeData[] dishes = request.recipeIds.Select(CafeRecipeData.GetRecipeById).ToArray();
                Assert.Equal(3, dishes.Length);
                // Of the three dishes, exactly one shares the asked property with the answer dish,
                // so only the answer fits.
                Assert.Single(dishes, dish => asked(dish).Equals(asked(dishes[request.answerIndex])));
                kinds.Add(kind);
            }
            // The three questions ask about three different kinds.
            Assert.Equal(3, kinds.Count);

            // Each question answered by switching its dish's toggle on and tapping select, then collected.
            SpecialGuestMoonRabbitRequestDialog dialog = MetaManager.MetaView.GetComponentInChildren<SpecialGuestMoonRabbitRequestDialog>();
            // No close: the quiz ends by its quit.
            Assert.False(dialog.CloseButton.gameObject.activeInHierarchy);
            foreach (UnitStateMoonRabbit.FoodRequest request in quiz.foodRequests)
            {
                // Twenty frames, two seconds, pass before each answer. Then the toggle whose
                // RecipeIndex is the answer index is switched on and select is pressed.
                for (int i = 0; i < 20; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                dialog.selectTogglePool.GetActiveObjects<SpecialGuestMoonRabbitSelectToggle>().Single(toggle => toggle.RecipeIndex == request.answerIndex).toggle.isOn = true;
                dialog.selectButton.onClick.Invoke();
            }
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // After three answers curRequestIndex is 3, and the quiz holds a positive reward.
            Assert.Equal(3, quiz.curRequestIndex);
            Assert.True(quiz.totalRewards.dropCount > SkyNum.Zero);
            // Quit closes the dialog within three seconds.
            dialog.quitButton.onClick.Invoke();
            for (int i = 0; i < 30; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(dialog.isOpen);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_41_QuitAfterAWrongDishAsksInADialogWhoseNoKeepsTheQuizAndWhoseYesEndsItWithoutReward()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit rabbit = BringAndAcceptSpecialGuest(scene, "MoonRabbitSpecialUnitData");
            UnitStateMoonRabbit quiz = Assert.IsType<UnitStateMoonRabbit>(rabbit.unitState);
            SpecialGuestMoonRabbitRequestDialog dialog = MetaManager.MetaView.GetComponentInChildren<SpecialGuestMoonRabbitRequestDialog>();
            RunSeconds(2f);
            // For the first question, a toggle other than the answer is switched on.
            dialog.selectTogglePool.GetActiveObjects<SpecialGuestMoonRabbitSelectToggle>().First(toggle => toggle.RecipeIndex != quiz.foodRequests[0].answerIndex).toggle.isOn = true;
            dialog.selectButton.onClick.Invoke();
            RunSeconds(1f);

            // Quit after the wrong dish asks first, in a dialog showing its question and its Yes and No: its No leaves the quiz as it was.
            dialog.quitButton.onClick.Invoke();
            global::Miraren.UI.UIOverlayDialog confirm = Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay());
            Assert.Equal("Common/AreYouSure", confirm.contentText.text);
            Assert.Equal(I2.Loc.ScriptLocalization.Word.Yes, confirm.dialog.acceptButton.buttonText.text);
            Assert.Equal(I2.Loc.ScriptLocalization.Word.No, confirm.dialog.rejectButton.buttonText.text);
            confirm.dialog.rejectButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.False(confirm.isOpen);
            Assert.True(dialog.isOpen);
            Assert.Same(quiz, rabbit.unitState);

            // Asked again, its Yes ends the quiz: the dialog closes and the rabbit leaves with nothing paid.
            long acorns = scene.game.GetResourceCount(quiz.totalRewards.specType);
            // The reward's resource was read before the quit. After the Yes, the count is
            // unchanged and the quiz's tutorial lock is gone.
            dialog.quitButton.onClick.Invoke();
            Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay()).dialog.acceptButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.False(dialog.isOpen);
            Assert.False(scene.ai.tutorialAI.IsHaveTutorialLockByType("BuffMoonRabbit.Game"));
            Assert.Equal(acorns, scene.game.GetResourceCount(quiz.totalRewards.specType));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_39_TheBubbleMouseGameStartsAtOneOfFourSpeedsAndThreeStopTapsWinTheReward()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit mouse = BringAndAcceptSpecialGuest(scene, "BubbleMouseSpecialUnitData");

            UnitStateBubbleMouseGame game = Assert.IsType<UnitStateBubbleMouseGame>(mouse.unitState);
            // The speed, rounded to two places, is one of 0.9, 1.0, 1.1 and 1.2. There are three
            // attempts, and each bubble's reward tier lies in 1 to 4.
            Assert.Contains(System.Math.Round((double)game.speed, 2), new[] { 0.9, 1.0, 1.1, 1.2 });
            Assert.Equal(3, game.maxAttempts);
            Assert.All(game.bubbleStates, slot => Assert.InRange(slot.rewardTier, 1, 4));
            SpecialGuestBubbleMouseOverlay overlay = MetaManager.MetaView.GetComponentInChildren<SpecialGuestBubbleMouseOverlay>();
            Assert.True(overlay.isOpen);
            // No close: the game ends after its last attempt.
            Assert.False(overlay.CloseButton.gameObject.activeInHierarchy);
            // There is one fill bar for each bubble state.
            Assert.Equal(game.bubbleStates.Count, overlay.barFillPool.GetActiveObjects<ObjectData>().Count);
            // The slider, started from the middle, moves 100 * speed a second (a step each frame it moves in).
            Assert.Equal(50f, overlay.barSlider.value);
            // Up to three frames wait for the slider to leave 50. One 0.1 s frame then moves it to
            // 50 + 10 × speed, for example 61 at speed 1.1, compared to three places.
            for (int i = 0; i < 3 && overlay.barSlider.value == 50f; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(50 + 10 * (double)game.speed, overlay.barSlider.value, 3);

            // Three stop taps, then the reward dialog's decline takes the reward.
            SpecialGuestBubbleMouseCollectRewardsDialog rewardDialog = null;
            // Each round is a stop tap and a frame, up to 300 rounds, until the reward dialog
            // appears. curAttempt then reads 4, one past the three attempts.
            for (int i = 0; i < 300 && rewardDialog == null; i++)
            {
                overlay.stopButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                rewardDialog = MetaManager.MetaView.GetComponentInChildren<SpecialGuestBubbleMouseCollectRewardsDialog>();
            }
            Assert.Equal(4, game.curAttempt);
            SkyNum reward = game.curRewards.dropCount;
            // The count is read before the decline, so the final assert can require exactly the
            // rounded reward more.
            long before = scene.game.GetResourceCount(game.curRewards.specType);
            Assert.True(reward > SkyNum.Zero);
            rewardDialog.rejectButton.onClick.Invoke();
            // The reward's screen shows it till the player taps; then it flies to the counter.
            for (int i = 0; i < 300 && scene.game.GetResourceCount(game.curRewards.specType) == before; i++)
            {
                // Same tap pattern as TapScreenUntil, ending once the resource count changes, up
                // to 300 rounds.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(before + reward.RoundToLong(), scene.game.GetResourceCount(game.curRewards.specType));
            EngineLoop.Reset();
        }

        /// <summary>
        /// Brings the star alpaca, taps it and accepts its hunt; returns the buff's buried stars once they are spawned.
        /// </summary>
        static List<BuffStarAlpaca.BuriedStar> StartStarHunt(CoreGameScene scene, out Unit alpaca)
        {
            alpaca = BringSpecialGuest(scene, "StarAlpacaSpecialUnitData");
            Tap(scene, alpaca);
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaConfirmDialog>().acceptButton.onClick.Invoke();
            RunSeconds(2f);
            // The buff keeps its buried stars in a private field, read by reflection from the
            // library's BuffStarAlpaca instance. The list returned is the buff's own object, so
            // later asserts see it emptied when a hunt ends.
            return (List<BuffStarAlpaca.BuriedStar>)typeof(BuffStarAlpaca).GetField("stars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(BuffLibrary.GetBuffById("BuffStarAlpaca"));
        }

        static void PickStar(CoreGameScene scene, BuffStarAlpaca.BuriedStar star)
        {
            // Sends the item-pressed view event for the star's item, as a tap on it would, then
            // lets half a second pass.
            scene.view.OnViewEvent(EventDataPool.instance.GetViewEventItemPressedData(scene.game.itemsManager.GetItemById(star.itemInstanceId)));
            RunSeconds(0.5f);
        }

        /// <summary>
        /// Counts, from now on, the loot the hunt grants (resources from the star alpaca, or bread).
        /// </summary>
        static System.Func<int> CountStarAlpacaGrants(CoreGameScene scene)
        {
            int grants = 0;
            // Counts resource updates tagged "SpecialGuest_StarAlpaca" and every bread added. The
            // handlers stay subscribed for the rest of the scene, so each count starts from the
            // moment it is created.
            scene.game.ModelEventResourceUpdated += data => grants += data.fromContext == "SpecialGuest_StarAlpaca" ? 1 : 0;
            scene.game.ModelEventBreadAdded += _ => grants++;
            return () => grants;
        }

        [Fact]
        public void TC_40_TheStarAlpacaBuriesTwoBombsBesideItsChestsTheFirstPickPaysALossGrantsNothingAndAnAdGoesOnPastABomb()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            List<BuffStarAlpaca.BuriedStar> stars = StartStarHunt(scene, out Unit alpaca);
            Assert.IsType<UnitStateStarAlpacaFindTreasures>(alpaca.unitState);
            // Two bombs without a reward plus three chests, each with an item on the map.
            Assert.Equal(2 + 3, stars.Count);
            Assert.Equal(2, stars.Count(star => star.reward == null));
            Assert.All(stars, star => Assert.NotNull(scene.game.itemsManager.GetItemById(star.itemInstanceId)));

            BuffStarAlpaca.BuriedStar[] bombs = stars.Where(star => star.reward == null).ToArray();
            // The first bomb picked is given a reward, and its collect overlay shows a close
            // button.
            PickStar(scene, bombs[0]);
            Assert.NotNull(bombs[0].reward);
            global::Miraren.UI.UIButton collectClose = MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaCollectItemOverlay>().closeButton;
            Assert.True(collectClose.gameObject.activeInHierarchy);
            collectClose.onClick.Invoke();
            RunSeconds(0.5f);

            // The counter starts after the second bomb pick. The bomb's quit grants nothing,
            // empties the stars and clears the alpaca's state, and a second later the automatic
            // slot is free.
            PickStar(scene, bombs[1]);
            System.Func<int> grants = CountStarAlpacaGrants(scene);
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaCollectBombOverlay>().quitButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.Equal(0, grants());
            Assert.Empty(stars);
            Assert.Null(alpaca.unitState);
            RunSeconds(1f);
            Assert.False(scene.ai.aiSpecialUnits.IsAtMaxCapacityAuto());

            // On a bomb the player taps to watch the ad and go on: the ad is watched, the hunt goes on with every star.
            scene = StartCafeForSpecialGuests();
            stars = StartStarHunt(scene, out alpaca);
            // A chest first, then a bomb. The bomb overlay has no close, and its continue (the ad)
            // keeps the hunt going with all five stars.
            PickStar(scene, stars.First(star => star.reward != null));
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaCollectItemOverlay>().closeButton.onClick.Invoke();
            RunSeconds(0.5f);
            PickStar(scene, stars.First(star => star.reward == null));
            SpecialGuestStarAlpacaCollectBombOverlay bombOverlay = MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaCollectBombOverlay>();
            Assert.False(bombOverlay.CloseButton.gameObject.activeSelf);
            bombOverlay.continueButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.False(bombOverlay.IsOpen);
            Assert.IsType<UnitStateStarAlpacaFindTreasures>(alpaca.unitState);
            Assert.Equal(2 + 3, stars.Count);

            // The HUD's pause button stops the hunt's clock in the pause dialog, which has no close (a tap on the dimmed
            // background leaves it open); its quit asks again in a dialog whose No resumes the hunt as it was and whose Yes
            // is the real quit: the hunt ends with nothing granted.
            UnitStateStarAlpacaFindTreasures hunt = Assert.IsType<UnitStateStarAlpacaFindTreasures>(alpaca.unitState);
            // Reads secLeft, opens the pause dialog through the HUD promote button's alpaca view
            // inside TapDimmedBackground, and presses its reject, which is the quit. It checks the
            // clock did not move and returns the confirm dialog then in front.
            global::Miraren.UI.UIOverlayDialog PauseAndQuit()
            {
                float secLeft = hunt.secLeft;
                StartTests.TapDimmedBackground(() => scene.view.GetSubView<HeadsUpDisplaySubView>().promoteButton.GetComponentInChildren<SpecialGuestStarAlpacaButtonView>().button.onClick.Invoke());
                Assert.IsType<SpecialGuestStarAlpacaPauseDialog>(UIOverlayController.instance.GetFrontOverlay()).rejectButton.onClick.Invoke();
                Assert.Equal(secLeft, hunt.secLeft);
                return Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay());
            }
            // secLeftBefore is read before the pause. After the No and one second, secLeft is
            // lower, so the clock runs again.
            float secLeftBefore = hunt.secLeft;
            PauseAndQuit().dialog.rejectButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.Same(hunt, alpaca.unitState);
            Assert.True(hunt.secLeft < secLeftBefore);
            Assert.Equal(2 + 3, stars.Count);
            grants = CountStarAlpacaGrants(scene);
            // A fresh counter before the Yes: the hunt ends with zero grants, and the pause dialog
            // is not left in front.
            PauseAndQuit().dialog.acceptButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.Equal(0, grants());
            Assert.Empty(stars);
            Assert.Null(alpaca.unitState);
            Assert.IsNotType<SpecialGuestStarAlpacaPauseDialog>(UIOverlayController.instance.GetFrontOverlay());

            // The confirm dialog has no close, only its answers (a tap on the dimmed background leaves it open): declined,
            // the alpaca leaves the special guests' slot.
            scene = StartCafeForSpecialGuests();
            alpaca = BringSpecialGuest(scene, "StarAlpacaSpecialUnitData");
            StartTests.TapDimmedBackground(() => Tap(scene, alpaca));
            SpecialGuestStarAlpacaConfirmDialog confirm = MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaConfirmDialog>();
            // Declining the confirm frees the automatic slot within a second.
            Assert.False(confirm.CloseButton.gameObject.activeSelf);
            Assert.True(confirm.IsOpen);
            confirm.rejectButton.onClick.Invoke();
            RunSeconds(1f);
            Assert.False(scene.ai.aiSpecialUnits.IsAtMaxCapacityAuto());
            EngineLoop.Reset();
        }

        [Fact]
        public void AStarHuntThatRunsOutOfTimePaysTheRewardsFoundAndTheAlpacaLeaves()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            List<BuffStarAlpaca.BuriedStar> stars = StartStarHunt(scene, out Unit alpaca);
            PickStar(scene, stars[0]);
            // The chest's collect overlay is closed directly, and the counter starts afterwards,
            // so only the time-out payout counts.
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaCollectItemOverlay>().Close();
            System.Func<int> grants = CountStarAlpacaGrants(scene);

            // Running the full FIND_TREASURE_SECS ends the clock. The time-out overlay is found by
            // its object name and closed, and then the end overlay's close pays out.
            RunSeconds(BuffStarAlpaca.FIND_TREASURE_SECS);
            MetaManager.MetaView.GetComponentsInChildren<global::Miraren.UI.MetaUI.UIOverlay>().Single(overlay => overlay.name == "StarAlpacaTimeOutOverlay").Close();
            RunSeconds(0.5f);
            global::Miraren.UI.UIButton endClose = MetaManager.MetaView.GetComponentInChildren<SpecialGuestStarAlpacaEndGameOverlay>().closeButton;
            Assert.True(endClose.gameObject.activeInHierarchy);
            endClose.onClick.Invoke();
            RunSeconds(0.5f);
            // One grant for the one chest found. The stars are emptied and the alpaca's state is
            // cleared.
            Assert.Equal(1, grants());
            Assert.Empty(stars);
            Assert.Null(alpaca.unitState);
            EngineLoop.Reset();
        }

        [Fact]
        public void UntilTheLoginRewardTutorialErikaIsTheOnlySpecialGuestToCome()
        {
            CoreGameScene scene = StartCafeWithMeta();
            scene.game.SetTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId);
            // Without the login-reward tutorial, a chance perk of 30 on table 1 and 25 seconds
            // bring exactly one special guest: the settings' erikaSpecialUnitId.
            DecorData.GetDecorById("CafeTable1Decor").perks.Add(new LootData.Chest(SpecType.SpecialGuestChance, 30));
            scene.game.partialPerkCache.Clear();
            RunSeconds(25f);
            Unit guest = scene.game.GetUnitByInstanceId(Assert.Single(scene.ai.aiSpecialUnits.unitIds));
            Assert.Equal(CoreGameSettings.GetSettings().erikaSpecialUnitId, guest.templateId);
            EngineLoop.Reset();
        }

        [Fact]
        public void APerformingWheatLionsTimerCountsDownOnTheViewsTickAndLeavesWithItsView()
        {
            CoreGameScene scene = StartCafeForSpecialGuests();
            Unit lion = BringSpecialGuest(scene, "WheatLionSpecialUnitData");
            Tap(scene, lion);
            MetaManager.MetaView.GetComponentInChildren<SpecialGuestConfirmDialog>().acceptButton.onClick.Invoke();
            // Three seconds into the performance.
            RunSeconds(3f);

            UnitStateWheatLionPerform perform = Assert.IsType<UnitStateWheatLionPerform>(lion.unitState);
            UnitViewCompSpecialGuestWheatLion comp = scene.view.GetUnitView(lion.GetInstanceId()).GetUnitViewComp<UnitViewCompSpecialGuestWheatLion>();
            GameObject timer = comp.iconInstance;
            double shown = timer.GetComponent<global::Miraren.UI.UITimer>().TimeSpan.TotalSeconds;
            // The timer shows between 0 and 0.35 s more than the model's cdSecLeft, as it follows
            // on the view's tick. At least 2 s have gone from originalCD, and the fill equals
            // shown divided by originalCD to three places.
            Assert.InRange(shown - perform.cdSecLeft, 0, 0.35);
            Assert.True(shown < perform.originalCD - 2);
            Assert.Equal(shown / perform.originalCD, timer.GetComponent<global::Miraren.UI.UIFillBarMulti>().GetFill(), 3);

            // Taking the lion out of its room removes its unit view within half a second, and its
            // timer icon with it.
            scene.game.GetRoomByTemplateId(lion.roomTemplateId).UnitExitRoom(lion.instanceId);
            RunSeconds(0.5f);
            Assert.Null(scene.view.GetUnitView(lion.GetInstanceId()));
            // timer == null uses Unity's equality for UnityEngine.Object, which holds for a
            // destroyed object, so the check passes once the icon is destroyed.
            Assert.True(timer == null);
            EngineLoop.Reset();
        }
    }
}
