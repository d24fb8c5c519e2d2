/*
 * Drives the garden game end to end through its views and its frame loop, then checks both what
 * the player sees and what the model holds. Each test runs inside StartTests.Run and builds the
 * managers with StartGarden or StartTests.StartGardenAfterGuides. From then on, time moves only
 * through EngineLoop.RunFrame, so most waits are frame loops with a cap that stop early once their
 * condition holds. The tap helpers at the top (TapFloor, PlayFloorsUntil, PrestigeByTaps,
 * PlayGardensThrough) stand in for a player's input, and the internal ones can be reached from the
 * rest of the test assembly. Many tests end by asserting that the captured output holds no
 * "Exception" text.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenPlayTests
    {
        /// <summary>
        /// Builds a garden without skipping the guides. The test day is set first, MetaManager is
        /// added before GardenGameManager, and one 1/30 s frame runs before the context is
        /// returned. AG_10 and the first-coins test repeat the first three steps inline, so they
        /// can change templates or guide state before that first frame runs.
        /// </summary>
        static GardenLogicContext StartGarden()
        {
            StartTests.SetGardenTestDay();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        /// <summary>
        /// The player's taps that unlock a floor: the floor, then the hover widget's unlock button.
        /// </summary>
        static void TapToUnlockFloor(GardenLogicContext context, string floorId)
        {
            GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
            SelectableObject floorTap = gardenSubView.GardenView.GetFloorView(floorId).selectableObj;
            // A tap is a pointer down followed by a pointer up on the floor's selectable. The
            // unlock button is invoked right after with no frame in between, so this relies on the
            // tap itself setting up the hover widget.
            floorTap.OnPointerDown();
            floorTap.OnPointerUp();
            gardenSubView.FloorUnlockHoverWidget.unlockButton.onClick.Invoke();
        }

        /// <summary>
        /// The player's taps on a floor: a locked one's unlock; else the level-up widget's level-up button, and the floor
        /// again.
        /// </summary>
        static void TapFloor(GardenLogicContext context, string floorId)
        {
            GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
            SelectableObject floorTap = gardenSubView.GardenView.GetFloorView(floorId).selectableObj;
            floorTap.OnPointerDown();
            floorTap.OnPointerUp();
            // Checked after the floor tap. A locked floor's tap shows the unlock widget, whose
            // button is pressed instead. The early return means one call never both unlocks and
            // levels.
            if (!context.Game.IsFloorUnlocked(floorId))
            {
                gardenSubView.FloorUnlockHoverWidget.unlockButton.onClick.Invoke();
                return;
            }
            // The level-up button is driven by pointer down and up rather than by an onClick, and
            // then the floor is tapped again. PlayFloorsUntil calls this once per simulated
            // second, so each call is one unlock or one level-up press.
            gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerDown();
            gardenSubView.FloorLevelUpWidget.levelUpButton.OnPointerUp();
            floorTap.OnPointerDown();
            floorTap.OnPointerUp();
        }

        /// <summary>
        /// The player opens and levels the floors named, taps the full coin boxes and claims each quest done, till the
        /// quests' honey comes to that much.
        /// </summary>
        internal static void PlayQuestsForHoney(GardenLogicContext context, double honey, params string[] floorIds)
        {
            // The held Honey is cast to double for the comparison. The check runs before each
            // simulated second, so play stops at the first second that starts with at least that
            // much Honey. For example, AG_11 asks for 20 on the carrot floor alone.
            PlayFloorsUntil(context, () => (double)context.Game.GetResourceCount(SpecType.Honey) >= honey, floorIds);
        }

        /// <summary>
        /// The player opens and levels the floors named, taps the full coin boxes and claims each quest done, second by
        /// second for up to 600 s, till the condition holds.
        /// </summary>
        internal static void PlayFloorsUntil(GardenLogicContext context, System.Func<bool> done, params string[] floorIds)
        {
            GardenGame game = context.Game;
            OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // done() is checked before each simulated second, so a condition that is already true
            // runs no frames. After 600 seconds the loop just ends, and the caller's own asserts
            // must notice that the goal was not met.
            for (int second = 0; second < 600 && !done(); second++)
            {
                // Four frames of 0.25 s make one second of game time before any taps.
                for (int frame = 0; frame < 4; frame++)
                    EngineLoop.RunFrame(0.25f);
                // The visible multi-item boxes are copied with ToList before their buttons are
                // invoked, so a claim cannot disturb the enumeration of ItemBoxViews. Boxes not
                // active in the hierarchy are skipped.
                foreach (ItemBoxMultiView box in context.View.GetSubView<ItemsSubView>().ItemBoxViews.Values.OfType<ItemBoxMultiView>().Where(box => box.UiItemBoxView.gameObject.activeInHierarchy).ToList())
                    box.UiItemBoxView.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // Each named floor gets one TapFloor per second: an unlock while it is locked, and
                // a level-up press after that.
                foreach (string floorId in floorIds)
                    TapFloor(context, floorId);
                // The quest HUD button is pressed only when the current quest's progress has
                // reached its target. The pattern match skips a null quest.
                if (game.questManager.quest is Quest quest && quest.curProgress >= quest.tgtProgress)
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<QuestHudButton>().button.onClick.Invoke();
                // A chest-opening overlay left by a claim is closed, so it does not stand in front
                // of the next second's taps.
                overlays.GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke();
            }
        }

        /// <summary>
        /// The player's prestige once the garden's quests are done: the HUD's prestige, the current garden's cell and the
        /// ceremony's confirm; frames run till its rewards are granted in the next garden.
        /// </summary>
        internal static void PrestigeByTaps(GardenLogicContext context)
        {
            OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // The HUD's prestige button opens GardenPrestigeView. In it, the current sub-chapter's
            // cell sits at data index 4 minus that sub-chapter: sub-chapter 0 is cell 4 and
            // sub-chapter 3 is cell 1. AG_14 indexes the cells the same way.
            context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GardenPrestigeHudButton>().button.onClick.Invoke();
            GardenPrestigeView view = overlays.GetOpenedOverlay<GardenPrestigeView>();
            ((GardenPrestigeCell)view.scroller.GetActiveCellByDataIndex(4 - context.Game.GetCurrentSubChapter())).prestigePanel.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            // Waits up to 30 frames of 0.1 s for the ceremony overlay to open, because the next
            // line expects it open.
            for (int frame = 0; frame < 30 && overlays.GetOpenedOverlay<GardenPrestigeCeremonyView>() == null; frame++)
                EngineLoop.RunFrame(0.1f);
            // The confirm button is found by its child name "ConfirmButton", not through a field.
            overlays.GetOpenedOverlay<GardenPrestigeCeremonyView>().transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // The prestige reward cache stays non-null while the rewards wait to be granted. The
            // loop ends once the cache clears, which AG_14 asserts happens in the new garden.
            for (int frame = 0; frame < 30 && context.Game.GetPrestigeRewardCache() != null; frame++)
                EngineLoop.RunFrame(0.1f);
        }

        /// <summary>
        /// The player plays that many gardens through: each garden's quests by taps, till all are claimed, then its
        /// prestige by taps.
        /// </summary>
        internal static void PlayGardensThrough(GardenLogicContext context, int gardens)
        {
            for (int garden = 0; garden < gardens; garden++)
            {
                // A garden counts as played through when questsCompleted reaches the number of
                // cached quests. Both crop floors are unlocked and levelled each second until
                // then. Each PrestigeByTaps moves play to the next sub-chapter's garden, whose
                // quests the next pass plays.
                PlayFloorsUntil(context, () => context.Game.questManager.questsCompleted >= context.Game.cachedQuests.Length, "Carrot001CropTemplate", "Tomato001CropTemplate");
                PrestigeByTaps(context);
            }
        }

        /// <summary>
        /// Mama Bear is held by her own dispatcher from the start. A new investor passes through
        /// the core's own list before the core hands him to the investor dispatcher.
        /// </summary>
        [Fact]
        public void AG_01_CoreSendsAnInvestorToItsDispatcherAndADefaultDispatcherOnce()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // 300 frames at 1/30 s give the garden ten seconds before the lounge's guests and
                // their dispatchers are checked.
                for (int frame = 0; frame < 300; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                AIDispatchCoreGarden core = context.Ai.aiDispatchCore;
                Unit mamaBear = context.Game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Values.Single(unit => unit.templateId == "MamaBear001GuestUnitTemplate");
                Assert.Equal(new[] { mamaBear.instanceId }, core.aiDispatchMamaBear.unitIds);
                Assert.Null(mamaBear.ai.defaultAIDispatcher);
                Assert.DoesNotContain(mamaBear.instanceId, core.unitIds);

                // Right after creation the investor is in the core's own unitIds. A single 0.1 s
                // frame is enough for him to move to aiDispatchInvestor and leave the core's list.
                long investorId = context.Ai.CreateNewInvestor();
                Assert.Contains(investorId, core.unitIds);
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(investorId, core.aiDispatchInvestor.unitIds);
                Assert.DoesNotContain(investorId, core.unitIds);
                // The investor's hand-off leaves Mama Bear's dispatcher unchanged.
                Assert.Equal(new[] { mamaBear.instanceId }, core.aiDispatchMamaBear.unitIds);
            });
            // StartTests.Run returns the captured log output. Any "Exception" text in it fails the
            // test, even when every assertion passed.
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks the connectors built for a three-floor garden, then follows a carrot gardener
        /// down to the lounge.
        /// </summary>
        [Fact]
        public void AG_02_AThreeFloorGardenGetsLaddersBetweenNeighboursAndFlightsFromTheLoungeAndAGardenerClimbsDownToTheLounge()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                // The connector list below assumes three floors: the lounge, carrot and tomato.
                Assert.Equal(3, GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetNumFloors());
                List<AIDispatchUseConnector> connectors = context.Ai.aiDispatchCore.aiDispatchUseConnectors;
                // The expected dispatchers, in order: a bottom and a top ladder for the lounge and
                // for the carrot floor, then a flight each way between the lounge and each crop
                // floor. The tomato floor has no ladder of its own; the next AG_02 test has its
                // gardener come down the carrot floor's ladder.
                Assert.Equal(new[]
                {
                    "UseConnector-LoungeFloorDef-PlacementLadderBot", "UseConnector-LoungeFloorDef-PlacementLadderTop",
                    "UseConnector-Carrot001CropTemplate-PlacementLadderBot", "UseConnector-Carrot001CropTemplate-PlacementLadderTop",
                    "UseConnector-FromLoungeFloorDef-ToCarrot001CropTemplate", "UseConnector-FromCarrot001CropTemplate-ToLoungeFloorDef",
                    "UseConnector-FromLoungeFloorDef-ToTomato001CropTemplate", "UseConnector-FromTomato001CropTemplate-ToLoungeFloorDef",
                }, connectors.Select(connector => connector.dispatcherId));

                Floor carrot = game.floorManager.GetFloor("Carrot001CropTemplate");
                TapToUnlockFloor(context, carrot.floorId);
                // The gardener choice (AG-11) waits for the player level, the heart level: the hearts guide levels up and shows it.
                game.GrantLoot(LootChest.ChestHeart(new IdleNum(HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(0))));
                // The heart chest above holds exactly the hearts needed from level 0 to the next
                // level, so heart level becomes 1.
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // Each frame closes any HeartLvlView in front, until the gardener choice comes to
                // the front. The loop runs at most 300 frames, which is ten seconds.
                for (int frame = 0; frame < 300 && !(overlays.GetFrontOverlay() is GardenerLootChoiceSelectView); frame++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                    (overlays.GetFrontOverlay() as HeartLvlView)?.CloseButton.onClick.Invoke();
                }
                // The Button component sits on choice 0's free button panel, and invoking it takes
                // the free pick.
                Assert.IsType<GardenerLootChoiceSelectView>(overlays.GetFrontOverlay()).lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);

                // The gardener serves Mama Bear in the lounge: it stays on its floor until it climbs down the lounge's ladder.
                Unit gardener = carrot.unitsManager.units.Values.Single(unit => unit.templateId == carrot.staffId);
                // Until the gardener starts moving, he must stay at a height of 3 or more, the
                // height his climb later starts from. Each frame is 0.1 s, for up to 30 s.
                for (int frame = 0; frame < 300 && gardener.moveState == null; frame++)
                {
                    Assert.True(gardener.pos.y >= 3f);
                    EngineLoop.RunFrame(0.1f);
                }
                // His first movement is a ladder climb from floor index 1 to 0. It starts at (4,
                // 3) and is registered with the lounge's top ladder connector.
                MoveStateClimbLadder climb = Assert.IsType<MoveStateClimbLadder>(gardener.moveState);
                Assert.Equal((1, 0), (climb.fromFloorIndex, climb.toFloorIndex));
                Assert.Equal(new Vector2(4f, 3f), gardener.pos);
                Assert.Contains(gardener.instanceId, connectors.Single(connector => connector.dispatcherId == "UseConnector-LoungeFloorDef-PlacementLadderTop").unitIds);
                // Up to ten seconds for the climb to finish. It ends at the same x, at height 0.
                for (int frame = 0; frame < 100 && gardener.moveState != null; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Null(gardener.moveState);
                Assert.Equal(new Vector2(4f, 0f), gardener.pos);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Closing the gardener choice without a pick reopens it, and a pick from the reopened
        /// choice sets the floor's gardener.
        /// </summary>
        [Fact]
        public void AGardenerChoiceClosedUnpickedOpensAgainAndItsPickBringsTheGardener()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                Floor carrot = context.Game.floorManager.GetFloor("Carrot001CropTemplate");
                TapToUnlockFloor(context, carrot.floorId);
                context.Game.GrantLoot(LootChest.ChestHeart(new IdleNum(HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(0))));
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                for (int frame = 0; frame < 300 && !(overlays.GetFrontOverlay() is GardenerLootChoiceSelectView); frame++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                    (overlays.GetFrontOverlay() as HeartLvlView)?.CloseButton.onClick.Invoke();
                }
                // The choice closed unpicked ends the guide, which opens it again; a pick there brings the gardener.
                GardenerLootChoiceSelectView closed = Assert.IsType<GardenerLootChoiceSelectView>(overlays.GetFrontOverlay());
                // RequestClose closes the choice without a pick. The loop waits, for up to 30
                // frames, until a GardenerLootChoiceSelectView other than the closed one is in
                // front, so the closed view is not mistaken for the reopened one.
                closed.RequestClose();
                for (int frame = 0; frame < 30 && !(overlays.GetFrontOverlay() is GardenerLootChoiceSelectView reopened && reopened != closed); frame++)
                    EngineLoop.RunFrame(1f / 30f);
                Assert.IsType<GardenerLootChoiceSelectView>(overlays.GetFrontOverlay()).lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // staffId stays null until the pick is applied; the loop allows up to three
                // seconds.
                for (int frame = 0; frame < 30 && carrot.staffId == null; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.NotNull(carrot.staffId);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Follows the tomato floor's gardener down two ladders to the lounge.
        /// </summary>
        [Fact]
        public void AG_02_TheTomatoFloorsGardenerWalksDownTheCarrotFloorsLadderAndTheLoungesToMamaBear()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = manager.context;
                GardenGame game = context.Game;
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // Both crop floors opened and levelled by taps; the quests' honey buys two request decor, whose hearts open
                // the floors' gardener choices, each ended by its free pick.
                PlayQuestsForHoney(context, 20, "Carrot001CropTemplate", "Tomato001CropTemplate");
                // The first two of the pink apartment's Honey-priced decor are passed to
                // GardenYardTests.BuyRequestDecor.
                HouseTemplate pink = HouseTemplate.GetById("AptPinkHouseTemplate");
                GardenYardTests.BuyRequestDecor(manager, pink, pink.decorCount.Where(decor => HouseDecorTemplate.GetById(decor.key).cost.specType == SpecType.Honey).Take(2));
                // The house view's ToGardenHudButton is pressed to go back to the garden.
                manager.houseContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToGardenHudButton>().button.onClick.Invoke();
                Floor tomato = game.floorManager.GetFloor("Tomato001CropTemplate");
                // Up to 20 s at 1/30 s per frame. Each frame closes a heart level view in front
                // and takes choice 0's free pick on any gardener choice, until the tomato floor
                // has a gardener.
                for (int frame = 0; frame < 600 && tomato.staffId == null; frame++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                    (overlays.GetFrontOverlay() as HeartLvlView)?.CloseButton.onClick.Invoke();
                    (overlays.GetFrontOverlay() as GardenerLootChoiceSelectView)?.lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }

                // Its gardener, who walks (the flights are the avatars' and pets'), comes down the carrot floor's ladder and
                // then, a step aside, the lounge's to serve Mama Bear.
                Unit gardener = tomato.unitsManager.units.Values.Single(unit => unit.templateId == tomato.staffId);
                // Connector dispatcher ids are recorded in the order the gardener first joins
                // them. Duplicates are skipped, so a connector held over several frames counts
                // once.
                List<string> connectors = new List<string>();
                // Runs while the gardener is above height 0, for up to 120 s of game time.
                for (int frame = 0; frame < 1200 && gardener.pos.y > 0f; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    foreach (AIDispatchUseConnector connector in context.Ai.aiDispatchCore.aiDispatchUseConnectors.Where(connector => connector.unitIds.Contains(gardener.instanceId)))
                        if (!connectors.Contains(connector.dispatcherId))
                            connectors.Add(connector.dispatcherId);
                }
                // Only the two ladder tops appear, the carrot floor's before the lounge's; no
                // flight connector is ever joined.
                Assert.Equal(new[] { "UseConnector-Carrot001CropTemplate-PlacementLadderTop", "UseConnector-LoungeFloorDef-PlacementLadderTop" }, connectors);
                Assert.Equal(0f, gardener.pos.y);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Follows the little bears through wandering, napping and carrying raw honey out to the
        /// yard while no Honey is held.
        /// </summary>
        [Fact]
        public void AG_03_LittleBearsWanderNapAndWithNoHoneyHeldHarvestMamaBearsRawHoneyIntoTheYardsBoxAndComeBack()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = manager.context;
                YardLogicContext yard = manager.yardContext;
                GardenGame game = context.Game;
                AIDispatchCoreGarden core = context.Ai.aiDispatchCore;
                // The lounge starts with three little bears, and the first has 180 s awake before
                // napping.
                List<Unit> bears = game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Values.Where(unit => unit.templateId == "LittleBear001GuestUnitTemplate").ToList();
                Assert.Equal(3, bears.Count);
                Assert.Equal(180f, bears[0].ai.awakeSecLeft);
                // The carrot floor, unlocked by the player's taps, is a floor the bears harvest for.
                TapToUnlockFloor(context, "Carrot001CropTemplate");
                Assert.True(game.IsFloorUnlocked("Carrot001CropTemplate"));

                // Played with no Honey held: the bears harvest Mama Bear's raw honey, carry it out into the yard, drop it in
                // its honey box and come back to the lounge, and the garden and yard never hold more than the lounge's three.
                Assert.Equal(0d, (double)game.GetResourceCount(SpecType.Honey));
                // seen gathers the type names of dispatchers that held a little bear. wentToYard
                // gathers every little bear id ever found in the yard. isBack latches once any of
                // those ids is in the lounge again.
                HashSet<string> seen = new HashSet<string>();
                HashSet<long> wentToYard = new HashSet<long>();
                bool isBack = false;
                int mostBears = 0;
                // Up to 600 s in 0.1 s frames. The loop stops once a bear has come back and all
                // four dispatcher kinds have been seen.
                for (int frame = 0; frame < 6000 && !(isBack && seen.Count == 4); frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    // The hibernate dispatchers are a list, concatenated onto the three single
                    // dispatchers. GetUnit can return null for an id, hence the null-conditional.
                    foreach (AIDispatch dispatch in new AIDispatch[] { core.aiDispatchWander, core.aiDispatchHarvestHoney, core.aiDispatchTransferToYard }.Concat(core.aiDispatchHibernates))
                        if (dispatch.unitIds.Any(id => game.GetUnit(id)?.templateId == "LittleBear001GuestUnitTemplate"))
                            seen.Add(dispatch.GetType().Name);
                    wentToYard.UnionWith(yard.Game.unitsManager.units.Values.Where(unit => unit.templateId == "LittleBear001GuestUnitTemplate").Select(unit => unit.instanceId));
                    isBack |= game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Keys.Any(wentToYard.Contains);
                    // Guests are counted across the garden and the yard each frame. A peak of
                    // three shows that a bear moving to the yard is counted in one place only.
                    mostBears = System.Math.Max(mostBears, CoreGameExt.CountGuests(game) + CoreGameExt.CountGuests(yard.Game));
                }
                Assert.Equal(new[] { "AIDispatchHarvestHoney", "AIDispatchHibernate", "AIDispatchTransferToYard", "AIDispatchWander" }, seen.OrderBy(name => name));
                Assert.True(isBack);
                // The raw honey ends up in the yard's honey box, while the garden's Honey stays at
                // zero.
                Assert.True((double)yard.Game.GetItemBoxValue(YardHouseStartTemplates.HONEY_BOX_ID) > 0);
                Assert.Equal(0d, (double)game.GetResourceCount(SpecType.Honey));
                Assert.Equal(3, mostBears);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that Mama Bear's raw honey top-up stops at five minutes of production, and how
        /// the minimum per harvest is split over floors.
        /// </summary>
        [Fact]
        public void AG_06_MamaBearTopsHoneyUpToFiveMinutesAndSplitsTheMinimumOverFloors()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                IdleNum perMin = BearAISubControllerExt.CalcHoneyPerMin(game);
                // The cap is five minutes of production. perMin / 6 is ten seconds' worth;
                // requiring it above 5 means an unclamped ten-second top-up would overshoot the
                // gap of 5 set below.
                IdleNum cap = perMin * 5;
                Assert.True((double)(perMin / 6) > 5);
                // Raw honey is set to 5 below the cap by adding the difference from the current
                // count.
                game.ModifyResourceCount(SpecType.RawHoney, cap - 5 - game.GetResourceCount(SpecType.RawHoney));
                // MamaSecTillHoney is zeroed so the next frame is the point where the top-up is
                // checked.
                game.persistVarsManager.SetVar("MamaSecTillHoney", 0f);

                EngineLoop.RunFrame(0.25f);
                // Compared with the cap rounded to a whole number, to 6 decimals. A second frame
                // leaves it there, so the top-up clamps instead of overshooting.
                Assert.Equal(System.Math.Round((double)cap), (double)game.GetResourceCount(SpecType.RawHoney), 6);
                EngineLoop.RunFrame(0.25f);
                Assert.Equal(System.Math.Round((double)cap), (double)game.GetResourceCount(SpecType.RawHoney), 6);

                // The minimum per harvest is a tenth of a minute's honey, divided by the unlocked
                // floors less one, with a divisor of at least 1. For example, 3 floors unlocked
                // give divisor 2, so perMin 120 yields 6.
                int divisor = Mathf.Max(1, game.CalcNumFloorsUnlocked() - 1);
                Assert.Equal((double)perMin / 10 / divisor, (double)BearAISubControllerExt.CalcMinHoneyPerHarvest(context), 6);
            });
        }

        /// <summary>
        /// Checks crop stars and the value multiplier at raw levels 30 and 599.
        /// </summary>
        [Fact]
        public void AG_09_ThirtyRawLevelsGiveTwoStarsAndFourTimesTheCropValue()
        {
            StartTests.Run(() =>
            {
                StartGarden();
                // Raw level 30 holds 2 stars, with the next star at raw level 49. The multiplier
                // is 2 to the number of stars, here 4.0.
                GardenGameExt.GetCropStars(30, out int stars, out int lastStarLvlRaw, out int nextStarLvlRaw);
                Assert.Equal((2, 49), (stars, nextStarLvlRaw));
                Assert.Equal(4.0, (double)GardenGameExt.GetCropStarMul(30));
                // Raw level 599 has just reached a star: 14 stars, the last at 599 and the next at
                // 699, a step of 100.
                GardenGameExt.GetCropStars(599, out stars, out lastStarLvlRaw, out nextStarLvlRaw);
                Assert.Equal((14, 599, 699), (stars, lastStarLvlRaw, nextStarLvlRaw));
            });
        }

        /// <summary>
        /// Checks that time away is capped, pays at x3, x2 and x1, and that under five minutes pays
        /// nothing.
        /// </summary>
        [Fact]
        public void AG_13_TimeAwayIsCappedAndUnderFiveMinutesPaysNothing()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                // Away from the second garden, whose store sells gems: the first garden's quests and its prestige played by
                // taps, and the store's popup offer that garden shows closed.
                PlayQuestsForHoney(context, 120, "Carrot001CropTemplate", "Tomato001CropTemplate");
                PrestigeByTaps(context);
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                for (int frame = 0; frame < 300 && overlays.GetOpenedOverlay<StoreOfferPopupView>() == null; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                // The store's popup offer is closed so it does not cover the AFK claim view.
                overlays.GetOpenedOverlay<StoreOfferPopupView>().CloseButton.onClick.Invoke();
                // Makes sure at least one floor is unlocked before the AFK gold is worked out.
                if (!game.IsHaveFloorUnlocked())
                    game.UnlockFloorOnly("Carrot001CropTemplate");
                AFKGardenAISubController afk = context.Ai.GetAISubController<AFKGardenAISubController>();
                long maxSec = game.playerStatsManager.GetMaxAFKRewardsSec();

                // The stored last-seen time is set maxSec plus 2800 s in the past. The absence
                // therefore exceeds the cap, and cachedAfkSec is expected to equal maxSec exactly.
                game.persistVarsManager.SetVar("GARDEN_AFK_SINEC_UNIX", ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - maxSec - 2800);
                context.Ai.OnApplicationResume();
                Assert.Equal(maxSec, afk.cachedAfkSec);
                // Expected gold is the base gold per minute, times the capped minutes, times the
                // heart-level AFK perk (1.0 without one), rounded by RoundBelow1K.
                IdleNum expected = IdleNumUtil.RoundBelow1K(AFKGardenAISubControllerExt.CalcBaseAfkGoldPerMin(context) * (maxSec / 60f) * game.GetHeartLvlPerkValue(SpecType.Mgf_Afk_Gold_Up));
                Assert.Equal((double)expected, (double)afk.cachedAfkGold);
                Assert.True((double)afk.cachedAfkGold > 0);

                // The AFK guide offers the gold: x3 wants 20 gems the player lacks; with a gem pack bought in the store
                // the shortfall opens, it pays x3 for them and closes.
                EngineLoop.RunFrame(1f / 30f);
                AfkRewardsClaimView claimView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<AfkRewardsClaimView>();
                // The gem press without enough gems leaves the claim open and opens the store.
                claimView.gemClaimButton.onClick();
                Assert.True(claimView.IsOpen);
                Assert.NotNull(overlays.GetOpenedOverlay<StoreView>());
                IdleNum coins = game.GetResourceCount(SpecType.Coin);
                // GardenMetaTests.BuyGems returns the gem count after the purchase. The second gem
                // press pays three times the gold and takes 20 gems.
                double gems = GardenMetaTests.BuyGems(context);
                claimView.gemClaimButton.onClick();
                Assert.False(claimView.IsOpen);
                Assert.Equal((double)(coins + expected * new IdleNum(3)), (double)game.GetResourceCount(SpecType.Coin));
                Assert.Equal(gems - 20, (double)game.GetResourceCount(SpecType.Gem));

                // Away as long again, x2 plays an ad, pays x2 and closes; once more, the close button pays x1, once.
                foreach (int mul in new[] { 2, 1 })
                {
                    // Each round sets the same absence, so the same expected gold applies. mul 2
                    // presses the ad claim button and mul 1 the close button, and 30 frames run
                    // before the view is checked closed.
                    game.persistVarsManager.SetVar("GARDEN_AFK_SINEC_UNIX", ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - maxSec - 2800);
                    context.Ai.OnApplicationResume();
                    EngineLoop.RunFrame(1f / 30f);
                    claimView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<AfkRewardsClaimView>();
                    coins = game.GetResourceCount(SpecType.Coin);
                    if (mul == 2)
                        claimView.claimButton.onClick();
                    else
                        claimView.CloseButton.onClick.Invoke();
                    for (int frame = 0; frame < 30; frame++)
                        EngineLoop.RunFrame(1f / 30f);
                    Assert.False(claimView.IsOpen);
                    Assert.Equal((double)(coins + expected * new IdleNum(mul)), (double)game.GetResourceCount(SpecType.Coin));
                }

                // -1 marks no cached AFK time. 298 s away is under five minutes, so the resume
                // must leave it at -1.
                afk.cachedAfkSec = -1;
                game.persistVarsManager.SetVar("GARDEN_AFK_SINEC_UNIX", ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - 298);
                context.Ai.OnApplicationResume();
                Assert.Equal(-1, afk.cachedAfkSec);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that each ad adds five minutes to the shared boost, up to twelve ads' worth.
        /// </summary>
        [Fact]
        public void AG_19_EachAdAddsFiveMinutesToTheSharedBoostUpToTwelve()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                // Seconds left on the shared ad boost, measured against the active play time held
                // in memory.
                float SecLeft() => game.metaPerksManager.GetOrAddPerk("WatchAdBoostSharedPerkTemplate").GetVar<IdleTimer>("unlockTillIdleTimer", null)
                    .GetSecLeftWithActiveSecPlayed(game.playerStatsManager.GetPlayerStat(PlayerStat.ActivePlayTimeSecInMemory, 0.0));
                List<bool> results = new List<bool>();
                // Starts one ad watch, then runs tiny frames until its callback adds a result, for
                // at most 30 frames.
                void Watch()
                {
                    int count = results.Count;
                    context.WatchAdToBoost(results.Add);
                    for (int frame = 0; frame < 30 && results.Count == count; frame++)
                        EngineLoop.RunFrame(0.001f);
                }

                // Each watch adds 300 s: one watch gives 300, two give 600.
                Watch();
                Assert.Equal(300f, SecLeft(), 0);
                Watch();
                Assert.Equal(600f, SecLeft(), 0);
                // Twelve more watches make fourteen in all, 4200 s if uncapped. The boost holds at
                // 3600 s, twelve ads' worth, yet all fourteen report success and count as
                // attempts.
                for (int i = 0; i < 12; i++)
                    Watch();
                Assert.Equal(3600f, SecLeft(), 0);
                Assert.Equal(14, results.Count(result => result));

                Assert.Equal(14, game.playerStatsManager.GetPlayerStat(PlayerStat.AttemptBoostViaAd, 0));
            });
        }

        /// <summary>
        /// Checks that quest Honey rewards start at 30 and rise by 10 per quest.
        /// </summary>
        [Fact]
        public void AG_15_QuestHoneyRewardsStartAtThirtyAndStepByTen()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                EngineLoop.RunFrame(0.25f);
                QuestHudButton questButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<QuestHudButton>();
                // The first quest's reward is 30 Honey, both on the HUD button and in the rewards
                // view that the button opens.
                Assert.Equal((SpecType.Honey, 30.0), (questButton.rewardInfo.Chest.specType, (double)questButton.rewardInfo.Chest.dropCount));
                questButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.25f);
                QuestRewardsView rewardsView = (QuestRewardsView)MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                Assert.Equal((SpecType.Honey, 30.0), (rewardsView.rewardInfos[0].Chest.specType, (double)rewardsView.rewardInfos[0].Chest.dropCount));
                double honey = (double)game.GetResourceCount(SpecType.Honey);
                // Progress is forced to the target so the next press claims. The claim adds the
                // 30, the HUD moves on to 40, and the third cached quest offers 50: a step of ten
                // per quest.
                game.questManager.quest.curProgress = game.questManager.quest.tgtProgress;
                questButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.25f);
                Assert.Equal(honey + 30, (double)game.GetResourceCount(SpecType.Honey));
                Assert.Equal((SpecType.Honey, 40.0), (questButton.rewardInfo.Chest.specType, (double)questButton.rewardInfo.Chest.dropCount));
                Quest[] quests = game.cachedQuests;
                Assert.Equal((SpecType.Honey, 50.0), (quests[2].rewardChoice.rewards[0].specType, (double)quests[2].rewardChoice.rewards[0].dropCount));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Starts the garden after the guides with the player owning Pet001 in chapter 2, where pets open.
        /// </summary>
        static GardenLogicContext StartWithAPet()
        {
            GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
            // Pet001 is added to the pet manager, and the main chapter is then set to 2, where
            // pets open.
            context.Game.petManager.AddPet(Pet.CreateNew("Pet001PetUnitTemplate", 0, -1));
            context.Game.SetPlayerStat(PlayerStat.MainChapter, 2);
            return context;
        }

        /// <summary>
        /// Taps Pet001's cell in the outfit screen's pet page (first opened by the gear button and the page's tab) and
        /// returns the pet's screen it opens.
        /// </summary>
        static UIPetInfoView OpenPetScreen(GardenLogicContext context)
        {
            OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // The outfit screen is opened only when it is not already open, so later calls go
            // straight to the pet cell. The pet tab's index is the Pet gear slot less one.
            if (overlays.GetOpenedOverlay<OutfitCustomizeView>() == null)
            {
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GearHudButton>().button.onClick.Invoke();
                overlays.GetOpenedOverlay<OutfitCustomizeView>().outfitTabWidget.tabWidget.GetTabToggle((int)GearSlot.Pet - 1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // One frame runs between switching to the pet tab and looking up Pet001's cell, so
                // the page's cells exist for the lookup.
                EngineLoop.RunFrame(0.1f);
            }
            overlays.GetOpenedOverlay<OutfitCustomizeView>().outfitTabWidget.GetTab(GearSlot.Pet).scroller.GetOutfitCellByOutfitTemplateId("Pet001PetUnitTemplate").button.onClick.Invoke();
            return overlays.GetOpenedOverlay<UIPetInfoView>();
        }

        /// <summary>
        /// Checks that swapping Pet001 from the partner to you through the pet screen keeps a
        /// single pet in the garden.
        /// </summary>
        [Fact]
        public void AG_07_APetSwapThroughThePetScreenKeepsOnePetInTheGarden()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartWithAPet();
                GardenGame game = context.Game;
                UIPetInfoView PetScreen() => OpenPetScreen(context);
                // Runs 30 s of frames so the garden can spawn or remove the pet, then counts
                // Pet001 units in the lounge.
                int Pets()
                {
                    for (int frame = 0; frame < 300; frame++)
                        EngineLoop.RunFrame(0.1f);
                    return game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Values.Count(unit => unit.templateId == "Pet001PetUnitTemplate");
                }

                UIPetInfoView screen = PetScreen();
                // Equipping the pet on the partner puts one pet in the lounge.
                screen.equipPartnerButton.onClick.Invoke();
                Assert.Equal(1, Pets());
                // The open screen follows the equip: a held pet offers only its unequip. The swap is unequip
                // from the partner, then equip on you.
                Assert.False(screen.equipYouButton.gameObject.activeSelf);
                screen.unequipButton.onClick.Invoke();
                Assert.Equal(0, Pets());
                // A fresh screen is opened after the unequip. Equipping on you leaves the partner
                // with no pet and one pet still in the garden.
                PetScreen().equipYouButton.onClick.Invoke();
                Assert.Equal(("Pet001PetUnitTemplate", (string)null), (game.avatarManager.you.petId, game.avatarManager.partner.petId));
                Assert.Equal(1, Pets());
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that renaming a pet from its screen stores and shows the cleaned-up typed name.
        /// </summary>
        [Fact]
        public void AG_70_APetRenamedFromItsScreenTakesTheTypedName()
        {
            string output = StartTests.Run(() =>
            {
                // An owned pet's screen, from the outfit screen's pet page: its name edit opens the name dialog.
                GardenLogicContext context = StartWithAPet();
                UIPetInfoView screen = OpenPetScreen(context);
                screen.nameEditButton.onClick.Invoke();
                UIPetNameChangeDialog dialog = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIPetNameChangeDialog>();

                // Typed text reaches the dialog: a short name shows the warning, a spaced one is taken cleaned, closes
                // the dialog and shows on the pet's screen.
                dialog.inputField.text = "ab";
                // A two-character name shows the warning as soon as it is assigned.
                Assert.True(dialog.warningText.gameObject.activeSelf);
                // The name has spaces on both sides and three between the words. The stored and
                // shown name is "Fluffy Bun", trimmed and single-spaced.
                dialog.inputField.text = " Fluffy   Bun ";
                Assert.Equal(ButtonState.Normal, dialog.confirmButton.buttonState);
                dialog.confirmButton.onClick.Invoke();
                Assert.False(dialog.IsOpen);
                Assert.Equal(("Fluffy Bun", "Fluffy Bun"), (context.Game.petManager.GetPet("Pet001PetUnitTemplate").name, screen.nameText.text));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that skip tickets stand in for unfilled ads, and that the no-ads perk skips the
        /// ad without spending a ticket.
        /// </summary>
        [Fact]
        public void AG_21_ANoAdsPerkSkipsTheAdWithoutSpendingATicket()
        {
            StartTests.Run(() =>
            {
                // No network fills an ad (in a cohort without cross promotion): with tickets held the boost shows the
                // ticket, and its tap spends one.
                global::Miraren.ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.Monetize2Control;
                IronSource.Agent.NoFill = true;
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                AdBoostHudButton adBoost = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<AdBoostHudButton>();
                UnityEngine.UI.Button boostButton = adBoost.button.GetComponent<UnityEngine.UI.Button>();
                List<global::Miraren.Ads.SkyAppLovinAd> ads = ((global::Miraren.Ads.SkyAdsApplovinSubWorker)MetaManager.instance.GetSubManager<global::Miraren.Ads.SkyAdsSubManager>().GetSubWorkerByType(typeof(global::Miraren.Ads.SkyAdsApplovinSubWorker))).skyAppLovinAds;
                ads.ForEach(ad => ad.isNoFill = true);
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(0.5f);
                Assert.False(MetaManager.instance.GetSubManager<global::Miraren.Ads.SkyAdsSubManager>().IsReady(true));
                // With three skip tickets the boost button shows the ticket cost and stays usable,
                // and one click leaves two tickets.
                game.GrantLoot(LootChest.ChestSkipAdTix(new IdleNum(3)));
                Assert.True(adBoost.adsInfo.ticketCostPanel.activeSelf);
                Assert.Equal(ButtonState.Normal, adBoost.adsInfo.button.buttonState);
                boostButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                Assert.Equal(2.0, (double)game.metaResourceManager.Get(SpecType.AdSkipTix));
                // The overrides are cleared before ShowAd. Even with ads able to fill again, a
                // ShowAd still spends a ticket, leaving one.
                IronSource.Agent.NoFill = false;
                ads.ForEach(ad => ad.isNoFill = false);
                global::Miraren.ClientConfig.config.abTestOverride = 0;
                List<AdViewState> states = new List<AdViewState>();

                context.Ai.ShowAd("AdBoost", states.Add);
                Assert.Equal(1.0, (double)game.metaResourceManager.Get(SpecType.AdSkipTix));
                // Once the no-ads perk is owned, ShowAd succeeds without spending, so the count
                // stays 1. The three rewarded views are the boost click and the two ShowAd calls.
                game.UpdateMetaPerk("PermaNoAdsSharedPerkTemplate", PerkStatus.OWNED, 1);
                context.Ai.ShowAd("AdBoost", states.Add);
                Assert.Equal(1.0, (double)game.metaResourceManager.Get(SpecType.AdSkipTix));
                Assert.Equal(new[] { AdViewState.Successful, AdViewState.Successful }, states);
                Assert.Equal(3, game.playerStatsManager.GetPlayerStat(PlayerStat.TotalRewardedAdViews, 0));
            });
        }

        /// <summary>
        /// Checks that a heart level-up needs the full heart cost, and that the level-up reaches
        /// the HUD.
        /// </summary>
        [Fact]
        public void AG_16_HeartLvlUpNeedsHeartsAndTheLevelUpReachesTheHud()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                HeartLvlAISubController controller = context.Ai.GetAISubController<HeartLvlAISubController>();
                GardenGame game = context.Game;
                HeadsUpDisplaySubView hud = context.View.GetSubView<HeadsUpDisplaySubView>();
                int cost = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(0);
                // One heart short of level 1.
                game.GrantLoot(LootChest.ChestHeart(new IdleNum(cost - 1)));

                // The direct call throws UnityException and changes neither the heart level nor
                // the hearts held.
                Assert.Throws<UnityException>(() => controller.ConsumeCostAndLvlUp());
                Assert.Equal(0, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));
                Assert.Equal(cost - 1, (double)game.GetResourceCount(SpecType.Heart));
                // The HUD shows the level plus one: stat 0 reads "1" and, later, stat 1 reads "2".
                Assert.Equal("1", hud.GetButton<ResourceHeartLvlView>().heartLvlText.text);
                // The boost text is cleared here, so the later non-empty check shows that the
                // level-up refreshed it.
                hud.GetButton<AdBoostHudButton>().boostText.SetText("");
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                hud.GetButton<HeartLvlHudButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // The screen's level-up button refuses a heart short (the player is told), and levels up with it.
                HeartLvlView view = Assert.IsType<HeartLvlView>(overlays.GetFrontOverlay());
                UnityEngine.UI.Button levelUp = view.transform.Find("LevelUpButton").GetComponent<UnityEngine.UI.Button>();
                levelUp.onClick.Invoke();
                // The refused press shows a system text, and the level stays 0.
                Assert.True(MetaManager.instance.view.GetSubView<SystemTextSubView>().IsShowing());
                Assert.Equal(0, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));

                game.GrantLoot(LootChest.ChestHeart(new IdleNum(1)));
                // GetComponentsInChildren includes the anchor's own transform, so Skip(1) keeps
                // only its children. A non-empty result means the alert shows once enough hearts
                // are held.
                Assert.NotEmpty(hud.GetButton<HeartLvlHudButton>().anchorAlert.GetComponentsInChildren<Transform>(true).Skip(1));
                levelUp.onClick.Invoke();
                Assert.Equal(1, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));
                view.CloseButton.onClick.Invoke();
                Assert.False(view.IsOpen);
                // A second of frames runs after closing, before the HUD's texts are read.
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(1f / 30f);

                Assert.Equal(1, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));
                // The level-up spends the full cost, leaving no hearts.
                Assert.Equal(0.0, (double)game.GetResourceCount(SpecType.Heart));
                Assert.Equal("2", hud.GetButton<ResourceHeartLvlView>().heartLvlText.text);
                Assert.NotEmpty(hud.GetButton<AdBoostHudButton>().boostText.text);
                Assert.Empty(hud.GetButton<HeartLvlHudButton>().anchorAlert.GetComponentsInChildren<Transform>(true).Skip(1));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that a heart-level perk value comes from the newest perk of its type, and is 1.0
        /// without one.
        /// </summary>
        [Fact]
        public void HeartLvlPerkValueIsTheNewestPerkOfItsTypeAndOneWithoutIt()
        {
            StartTests.Run(() =>
            {
                GardenGame game = StartGarden().Game;
                // With no heart level, the perk value is the neutral 1.0.
                Assert.Equal(1.0, (double)game.GetHeartLvlPerkValue(SpecType.PERK_HIVE_MUL));

                // At level 3 the value is level 3's perk, which differs from level 1's, so the
                // newest level wins. Level 2's perk type gives level 2's value, and HoneyIncrease,
                // with no perk, stays at 1.0.
                game.SetHeartLvl(3);
                HeartLvlTemplate template = HeartLvlTemplate.GetHeartLvlTemplate();
                Assert.Equal((double)template.GetPerkAtLvl(3).dropCount, (double)game.GetHeartLvlPerkValue(SpecType.PERK_HIVE_MUL));
                Assert.NotEqual((double)template.GetPerkAtLvl(1).dropCount, (double)template.GetPerkAtLvl(3).dropCount);
                Assert.Equal((double)template.GetPerkAtLvl(2).dropCount, (double)game.GetHeartLvlPerkValue(template.GetPerkAtLvl(2).specType));
                Assert.Equal(1.0, (double)game.GetHeartLvlPerkValue(SpecType.HoneyIncrease));
            });
        }
    
        /// <summary>
        /// Checks that crop unlocks and level-ups drop one crate per new slot, and that the next
        /// level's cost grows with the level.
        /// </summary>
        [Fact]
        public void AG_08_CropLevelUpDropsACrateForEachNewSlotAndPricesByLevel()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // A room template used only by this test: 4 slots at most, a level cap of 5, slot
                // counts 0, 2, 4 and 4 for levels 0 to 3, and one crop set costing 100 times 1.5
                // to a power.
                RoomTemplate.Register(new RoomTemplate
                {
                    templateId = "PlayRoom", cropMaxSlots = 4, cropMaxLvl = 5, cropNumSlotsByLvl = new[] { 0, 2, 4, 4 },
                    cropSetDefs = new[] { new CropSetDef { templateId = "CropA", cropSetPlacementId = "CropSetA", costCoeff = new IdleNum(100), costPowBase = new IdleNum(1.5) } }
                });
                context.game.room.templateId = "PlayRoom";
                RoomView roomView = context.view.GetSubView<GardenSubView>().GardenView;
                // A crop set placement with four crop placements is built under the room view,
                // with the placementId the template names.
                PlacementCropSet cropSetPt = new GameObject("CropSetA").AddComponent<PlacementCropSet>();
                cropSetPt.placementId = "CropSetA";
                cropSetPt.transform.SetParent(roomView.transform, false);
                cropSetPt.crops = Enumerable.Range(0, 4).Select(i =>
                {
                    PlacementCrop crop = new GameObject("Crop" + i).AddComponent<PlacementCrop>();
                    crop.transform.SetParent(cropSetPt.transform, false);
                    return crop;
                }).ToArray();
                List<long> crateSlots = new List<long>();
                // Each dropped item records the dropLvl of its chest.
                context.game.room.ModelEventItemDropped += data => crateSlots.Add(context.game.itemsManager.Get(data.itemInstanceId).chest.dropLvl);
                context.game.GrantLoot(LootChest.ChestGold(new IdleNum(1000000)));

                // Nothing in the garden view raises the crop requests: their handlers take them.
                ViewEventAIHandler.GetAndExecute(context, EventDataPool.instance.GetViewEventCropUnlockRequestedData("CropA"));
                ViewEventAIHandler.GetAndExecute(context, EventDataPool.instance.GetViewEventCropLevelUpRequestedData("CropA"));
                // The unlock and one level-up drop three crates, with drop levels 0, 2 and 3, all
                // of kind CROP_SLOT.
                Assert.Equal(new long[] { 0, 2, 3 }, crateSlots);
                Assert.All(context.game.itemsManager.items.Values, item => Assert.Equal(SpecType.CROP_SLOT, item.chest.specType));

                // Level 3 keeps 4 slots, so no crate drops. The next cost is 100 × 1.5² × the
                // difficulty multiplier: 225 when that multiplier is 1.
                ViewEventAIHandler.GetAndExecute(context, EventDataPool.instance.GetViewEventCropLevelUpRequestedData("CropA"));
                Assert.Equal(3, context.game.cropManager.GetCropSetById("CropA").lvl);
                Assert.Equal(3, crateSlots.Count);
                double expected = 100 * 1.5 * 1.5 * (double)CoreGameExt.GetCostDifficultyMul(context.game);
                Assert.Equal(expected, (double)context.game.GetCropLvlUpCost("CropA").dropCount, 0);

                // The Mama Bear reward event is sent directly, and its handler's log line is
                // checked after Run returns. PlayRoom is removed so later tests do not find it.
                context.View.ViewEventMamaBearRewardSelected(EventDataPool.instance.GetViewEventMamaBearRewardSelectedData(0, 0));
                StartTests.RemoveTemplates(typeof(RoomTemplate), "PlayRoom");
            });
            Assert.Contains("[ViewEventMamaBearRewardSelectedAIHandler] ExecuteInternal: Selected 0", output);
        }

        /// <summary>
        /// Checks the crop order weights for a crop passed over once or twice, and that no table
        /// dispatchers are built.
        /// </summary>
        [Fact]
        public void AG_05_ACropUnpickedOnceOrTwiceWeighs175Or306AndNoTableDispatchersAreBuilt()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                AIDispatchCoreGarden core = context.Ai.aiDispatchCore;
                // After a second of frames there are no eat-at-table dispatchers.
                Assert.Empty(core.aiDispatchEatAtTables);

                context.Game.UnlockFloorOnly("Tomato001CropTemplate");
                // A fixed seed of 5 makes the 20,000 draws repeatable.
                context.Game.rng = new RandomUtil.Generator(5);
                int[] seen = new int[3], switched = new int[3];
                string last = null;
                int waited = 0;
                // waited counts how many times in a row the last crop was drawn. For runs of 1 and
                // 2 the next draw is counted, and it is a switch when a different crop comes up.
                for (int i = 0; i < 20000; i++)
                {
                    core.cropSelector.GenerateCropOrder(context, out string crop, out int count);
                    if (waited is 1 or 2)
                    {
                        seen[waited]++;
                        if (crop != last)
                            switched[waited]++;
                    }
                    waited = crop == last ? waited + 1 : 1;
                    last = crop;
                }
                // Switching odds are w / (w + 1) against the repeated crop's 1. Passed over once,
                // w is 1.75, giving 1.75 / 2.75 ≈ 0.636; passed over twice, w is 1.75² = 3.0625,
                // giving ≈ 0.754. Both are checked to two decimals.
                Assert.Equal(1.75 / 2.75, switched[1] / (double)seen[1], 2);
                Assert.Equal(3.0625 / 4.0625, switched[2] / (double)seen[2], 2);
            });
        }

        /// <summary>
        /// Checks that an affordable perk is chosen over a cheaper level, and that after the fifth
        /// perk the upgrade moves to levels.
        /// </summary>
        [Fact]
        public void AG_10_AnAffordablePerkBeatsACheaperLevelAndTheFifthPerkIsTheLast()
        {
            string output = StartTests.Run(() =>
            {
                // The managers are built without running a frame, so the carrot template can be
                // changed before the garden first runs.
                StartTests.SetGardenTestDay();
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                GardenGame game = context.Game;
                CropFloorDef carrot = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).cropFloorDefs[0];
                // The carrot floor gets a cost coefficient of 400, five value perks at 500 gold
                // each, and no harvest-speed perks.
                carrot.costCoeff = new IdleNum(400);
                carrot.perkDefsValue = Enumerable.Range(0, 5).Select(i => new PerkDef { perk = new LootChest(SpecType.GardenPerk_Crop_Value, new IdleNum(2)), cost = LootChest.ChestGold(new IdleNum(500)) }).ToArray();
                carrot.perkDefsHarvestSpd = new PerkDef[0];
                EngineLoop.RunFrame(1f / 30f);
                game.UnlockFloorOnly(carrot.defId);
                game.ModifyPlayerStatInt(PlayerStat.Level, 1);
                // With 600 gold, the first frame's auto-upgrade option is perk 0 at 500, and the
                // perks screen's first cell shows that same cost.
                game.GrantLoot(LootChest.ChestGold(new IdleNum(600)));

                EngineLoop.RunFrame(0.25f);
                Assert.Equal((AutoUpgradeType.Perk, 0, 500.0), (game.cachedAutoUpgradeOption.upgradeType, game.cachedAutoUpgradeOption.tgtLvl, (double)game.cachedAutoUpgradeOption.cost));
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GardenPerksHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.25f);
                UIGardenPerksView perksView = (UIGardenPerksView)MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                Assert.Equal(500.0, (double)((UIGardenPerkCell)perksView.scroller.GetActiveCellByDataIndex(0)).Perk.cost);

                // 10,000 more gold. Each BuyCheapestPerk presses the first active cell's buy
                // button, then runs a frame.
                game.GrantLoot(LootChest.ChestGold(new IdleNum(10000)));
                void BuyCheapestPerk()
                {
                    ((UIGardenPerkCell)perksView.scroller.GetActiveCellByDataIndex(0)).buyButton.button.onClick.Invoke();
                    EngineLoop.RunFrame(0.25f);
                }
                for (int i = 0; i < 3; i++)
                    BuyCheapestPerk();
                // After three buys the option targets perk index 3. After five no perk is left
                // (index -1) and the option turns to a level.
                Assert.Equal((AutoUpgradeType.Perk, 3), (game.cachedAutoUpgradeOption.upgradeType, game.cachedAutoUpgradeOption.tgtLvl));
                BuyCheapestPerk();
                BuyCheapestPerk();
                Assert.Equal(-1, FloorAISubControllerExt.GetNextPerkDefIndex(carrot.perkDefsValue, game.floorManager.GetFloor(carrot.defId)));
                Assert.Equal(AutoUpgradeType.Level, game.cachedAutoUpgradeOption.upgradeType);
                // Coins: 600 + 10,000 − 5 × 500 = 8,100.
                Assert.Equal(10600.0 - 5 * 500, (double)game.GetResourceCount(SpecType.Currency_Magic_COIN));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that request decor bought with quest Honey reach heart level 1, and that the
        /// gardener choice has no close, offers rerolls, and ends only by a pick.
        /// </summary>
        [Fact]
        public void AG_11_RequestDecorBoughtWithQuestHoneyReachHeartLevel1AndTheChoiceWithNoCloseOffersRERREAndEndsByAPick()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = manager.context;
                GardenGame game = context.Game;
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // The player's quests on the carrot floor bring the honey that buys two of the pink apartment's decor priced in honey.
                PlayQuestsForHoney(context, 20, "Carrot001CropTemplate");
                // The Honey run leaves no overlay open and no hearts yet.
                Assert.Null(overlays.GetFrontOverlay());
                Assert.Equal(0.0, (double)game.GetResourceCount(SpecType.Heart));

                HouseLogicContext house = manager.houseContext;
                HouseTemplate pink = HouseTemplate.GetById("AptPinkHouseTemplate");
                GardenYardTests.BuyRequestDecor(manager, pink, pink.decorCount.Where(decor => HouseDecorTemplate.GetById(decor.key).cost.specType == SpecType.Honey).Take(2));
                // Both purchases are counted in the request house.
                Assert.Equal(2, pink.decorCount.Sum(decor => house.Game.houseManager.GetHouse(HouseType.Request).CountHouseDecor(decor.key)));
                house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToGardenHudButton>().button.onClick.Invoke();

                // The two decor's hearts make heart level 1: the hearts guide levels up and shows it; once it is closed the
                // carrot floor's choice opens, with no close: a tap on the dimmed background leaves it open.
                for (int frame = 0; frame < 30 && !(overlays.GetFrontOverlay() is HeartLvlView); frame++)
                    EngineLoop.RunFrame(1f / 30f);
                // Heart level 1, with 10 hearts over.
                Assert.Equal((1, 10.0), (game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HeartLvl), (double)game.GetResourceCount(SpecType.Heart)));
                StartTests.TapDimmedBackground(() =>
                {
                    Assert.IsType<HeartLvlView>(overlays.GetFrontOverlay()).CloseButton.onClick.Invoke();
                    for (int frame = 0; frame < 300 && !(overlays.GetFrontOverlay() is GardenerLootChoiceSelectView); frame++)
                        EngineLoop.RunFrame(1f / 30f);
                });
                // The choice in front has an inactive close button, stays open, and belongs to the
                // carrot floor.
                GardenerLootChoiceSelectView select = Assert.IsType<GardenerLootChoiceSelectView>(overlays.GetFrontOverlay());
                Assert.False(select.CloseButton.gameObject.activeInHierarchy);
                Assert.True(select.IsOpen);
                Floor floor = game.floorManager.GetFloor("Carrot001CropTemplate");
                Assert.Equal(floor.floorId, select.FloorId);

                // offered starts with slot 1's first offer, and four rerolls add four more. Each
                // reroll waits with tiny frames until the slot shows a new LootChoice instance,
                // which must be the floor's own staffChoice[1].
                List<string> offered = new List<string> { select.lootChoiceViews[1].LootChoice.rewards[0].dropType };
                for (int i = 0; i < 4; i++)
                {
                    LootChoice before = select.lootChoiceViews[1].LootChoice;
                    select.rerollButton.button.onClick.Invoke();
                    for (int frame = 0; frame < 30 && select.lootChoiceViews[1].LootChoice == before; frame++)
                        EngineLoop.RunFrame(0.001f);
                    Assert.Same(floor.staffChoice[1], select.lootChoiceViews[1].LootChoice);
                    offered.Add(select.lootChoiceViews[1].LootChoice.rewards[0].dropType);
                }
                // Of the five offers in slot 1, two are epic gardener templates and three are
                // rare.
                Assert.Equal(new[] { 2, 3 }, new[] { typeof(EpicStaffUnitTemplate), typeof(RareStaffUnitTemplate) }.Select(type => offered.Count(o => UnitTemplate.GetUnitById(o).GetType() == type)));

                // The free pick ends the choice and the gardener comes; the guides go on: the tomato floor's unlock opens its choice.
                string common = select.lootChoiceViews[0].LootChoice.rewards[0].dropType;
                select.lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 30 && select.IsOpen; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                Assert.False(select.IsOpen);
                // The free pick of slot 0 sets the floor's staffId to that offer, and the floor's
                // units of that template match CalcNumGardenersForFloor.
                Assert.Equal(common, floor.staffId);
                Assert.True(game.CalcNumGardenersForFloor(floor.floorId) >= 1);
                Assert.Equal(game.CalcNumGardenersForFloor(floor.floorId), floor.unitsManager.units.Values.Count(unit => unit.templateId == floor.staffId));
                // The tomato floor is still locked, so TapFloor unlocks it, and its choice then
                // opens.
                TapFloor(context, "Tomato001CropTemplate");
                for (int frame = 0; frame < 30 && !(overlays.GetFrontOverlay() is GardenerLootChoiceSelectView); frame++)
                    EngineLoop.RunFrame(1f / 30f);
                Assert.Equal("Tomato001CropTemplate", Assert.IsType<GardenerLootChoiceSelectView>(overlays.GetFrontOverlay()).FloorId);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Five prestiges by taps through chapter 0's sub-chapters, checking analytics, rewards and
        /// the restarted garden each time.
        /// </summary>
        [Fact]
        public void AG_14_FivePrestigesRenovateChapter0sFourSubChaptersMoveOnRestartTheGardenAndLeaveThePrestigeHudWorking()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
                TapToUnlockFloor(context, "Carrot001CropTemplate");
                Assert.True(game.IsFloorUnlocked("Carrot001CropTemplate"));
                // Played till Mama Bear's full box bounces a coin to the floor: the first reload ends that drop.
                for (int frame = 0; frame < 3000 && game.floorManager.GetFloor("LoungeFloorDef").itemsManager.items.Count == 0; frame++)
                    EngineLoop.RunFrame(0.25f);
                Assert.NotEmpty(game.floorManager.GetFloor("LoungeFloorDef").itemsManager.items);
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // Opens the prestige screen from the HUD.
                GardenPrestigeView Open()
                {
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GardenPrestigeHudButton>().button.onClick.Invoke();
                    return overlays.GetOpenedOverlay<GardenPrestigeView>();
                }
                // Each shipped chapter holds four sub-chapters (five cells): four renovations, then a move to chapter 1.
                for (int prestige = 0; prestige < 5; prestige++)
                {
                    EngineLoop.RunFrame(0.25f);
                    // All quests are marked done so the prestige is allowed. The tracked events
                    // are cleared, so exactly one snapshot from this prestige is found.
                    game.questManager.questsCompleted = game.cachedQuests.Length;
                    AdjustSdk.Adjust.TrackedEvents.Clear();

                    GardenPrestigeView view = Open();
                    Assert.Equal(5, view.scroller.GetCellCount(view.scroller.enhancedGrid));
                    // The cell is 4 − prestige % 4: passes 0 to 3 use cells 4, 3, 2 and 1 of
                    // chapter 0, and pass 4 uses cell 4 again, in chapter 1.
                    GardenPrestigeCell cell = (GardenPrestigeCell)view.scroller.GetActiveCellByDataIndex(4 - prestige % 4);
                    cell.prestigePanel.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();

                    AdjustSdk.AdjustEvent snapshot = Assert.Single(AdjustSdk.Adjust.TrackedEvents, e => e.CallbackParameters.GetValueOrDefault("event_name") == "PrestigeSnapshot");
                    // The snapshot reports the state left behind. Pass 3 gives count 3, chapter 0
                    // and sub-chapter 3, and the stats then read chapter 1, sub-chapter 0.
                    Assert.Equal((prestige.ToString(), (prestige / 4).ToString(), (prestige % 4).ToString()), (snapshot.CallbackParameters["prestigeCount"], snapshot.CallbackParameters["oldChapter"], snapshot.CallbackParameters["oldSubChapter"]));
                    Assert.Equal(((prestige + 1) / 4, (prestige + 1) % 4), (game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterNum), game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SubchapterNum)));
                    // The cache holds the rewards while the ceremony is pending. The amount owned
                    // of the first reward's type is noted beforehand, to check the grant.
                    LootChest[] rewards = game.GetPrestigeRewardCache();
                    IdleNum owned = game.GetResourceCount(rewards[0].specType);
                    for (int frame = 0; frame < 30 && overlays.GetOpenedOverlay<GardenPrestigeCeremonyView>() == null; frame++)
                        EngineLoop.RunFrame(0.1f);
                    GardenPrestigeCeremonyView ceremony = overlays.GetOpenedOverlay<GardenPrestigeCeremonyView>();
                    Assert.Equal(rewards.Length, ceremony.RewardViews.Count);
                    ceremony.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 30 && game.GetPrestigeRewardCache() != null; frame++)
                        EngineLoop.RunFrame(0.1f);
                    Assert.Null(game.GetPrestigeRewardCache());
                    Assert.Equal((double)owned + (double)rewards[0].dropCount, (double)game.GetResourceCount(rewards[0].specType));
                    // The reload restarts the new sub-chapter's garden: its room, its floors locked, no gold, its first quest.
                    Assert.Equal(ChapterTemplate.GetChapterByIndex((prestige + 1) / 4).GetSubChapterByIndex((prestige + 1) % 4), gardenSubView.GardenView.GetFloorView("Carrot001CropTemplate").GardenTemplateId);
                    // After the restart the carrot floor is locked, there are no coins and no
                    // quests done, and the current quest is the first.
                    Assert.Equal((false, 0.0, 0), (game.IsFloorUnlocked("Carrot001CropTemplate"), (double)game.GetResourceCount(SpecType.Coin), game.questManager.questsCompleted));
                    Assert.Same(game.cachedQuests[0], game.questManager.quest);
                    Assert.Null(overlays.GetOpenedOverlay<GardenPrestigeView>());
                    // The first tap on the new garden's floor opens its widget (the old garden's, open or not, is gone).
                    SelectableObject floorTap = gardenSubView.GardenView.GetFloorView("Carrot001CropTemplate").selectableObj;
                    floorTap.OnPointerDown();
                    floorTap.OnPointerUp();
                    Assert.True(gardenSubView.FloorUnlockHoverWidget.IsDisplayed && gardenSubView.FloorUnlockHoverWidget.FloorId == "Carrot001CropTemplate");
                }
                // After the fifth prestige the screen still lists five cells and closes normally.
                GardenPrestigeView after = Open();
                Assert.Equal(5, after.scroller.GetCellCount(after.scroller.enhancedGrid));
                after.CloseButton.onClick.Invoke();
                Assert.Null(overlays.GetOpenedOverlay<GardenPrestigeView>());
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that the garden after a prestige is one garden harder, and that the first
        /// garden's prestige guide does not return.
        /// </summary>
        [Fact]
        public void AG_17_AfterAPrestigeTheNextGardenIsOneGardenHarderItsPerkCostingGetMul1TimesAsMuchAndTheFirstGardensPrestigeGuideDoesNotReturn()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                // The prestige guide records no completion, so it is the one first-garden guide a player past the others has not done.
                game.guideManager.completedGuideIds.Remove(GuideAIGardenPrestigeTutorialSubController.TUTORIAL_ID);
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                HeadsUpDisplaySubView hud = context.View.GetSubView<HeadsUpDisplaySubView>();
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                // The perks screen's cost of the carrot floor's perk, once the floor is unlocked.
                double CarrotPerkCost()
                {
                    // TapToUnlockFloor runs on every call. After the prestige the new garden's
                    // floor is locked again, and this unlocks it there.
                    TapToUnlockFloor(context, "Carrot001CropTemplate");
                    hud.GetButton<GardenPerksHudButton>().button.onClick.Invoke();
                    UIGardenPerksView perks = overlays.GetOpenedOverlay<UIGardenPerksView>();
                    string cost = ((UIGardenPerkCell)perks.scroller.enhancedGrid.GetActiveCells()[0]).buyButton.costText.text;
                    perks.CloseButton.onClick.Invoke();
                    // The cost text is parsed as a plain number; it reads 1000 in the first
                    // garden.
                    return double.Parse(cost);
                }
                // The garden's quests done: the prestige guide's hand is on the prestige button while it can prestige in the first garden only.
                bool PrestigeGuideShows()
                {
                    // All quests are forced done and two seconds of frames run before reading
                    // where the guide's hand points.
                    game.questManager.questsCompleted = game.cachedQuests.Length;
                    for (int frame = 0; frame < 20; frame++)
                        EngineLoop.RunFrame(0.1f);
                    return tutorial.HandPointerTarget?.gameObject == hud.GetButton<GardenPrestigeHudButton>().button.gameObject;
                }
                Assert.Equal(1000.0, CarrotPerkCost());
                Assert.True(PrestigeGuideShows());

                PrestigeByTaps(context);

                // One garden finished: the garden level is 1, the new garden's perk costs GetMul(1) times the first's, and its
                // quests done bring no prestige guide.
                Assert.Equal((1, 1), (game.gardenLvl, game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenLevel)));
                // The second garden's perk costs 1000 × DifficultyCostCurve.GetMul(1).
                Assert.Equal(1000.0 * (double)DifficultyCostCurve.GetMul(1), CarrotPerkCost());
                Assert.False(PrestigeGuideShows());
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks the boost cooldown after dismissals and claims, and the investor's reward claim.
        /// </summary>
        [Fact]
        public void AG_18_ADismissedBoostBacksOffByHalfAnInvestorCooldownAndAClaimResetsTo180Seconds()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // The investor's visitors come from chapter 0's third garden on: the player plays two gardens through.
                PlayGardensThrough(context, 2);
                GardenGame game = context.Game;
                InvestorGardenAISubController investor = context.Ai.GetAISubController<InvestorGardenAISubController>();
                // The movement-speed boost's cooldown is held in a persisted IdleTimer under this
                // key.
                string cdKey = InvestorGardenAISubControllerExt.PERSIST_VAR_MVSPD_BOOST_CD;
                Unit SpawnBoost()
                {
                    // A zero-length cooldown timer lets the boost unit spawn; up to 3 s is waited
                    // for it.
                    game.persistVarsManager.SetVar(cdKey, IdleTimer.Create(0, 0f));
                    for (int frame = 0; frame < 30 && game.GetUnit(investor.mvSpdUnitInstanceId) == null; frame++)
                        EngineLoop.RunFrame(0.1f);
                    return game.GetUnit(investor.mvSpdUnitInstanceId);
                }
                BoostConfirmDialog TapBoost(Unit boost)
                {
                    // Waits up to 10 s for the boost unit to reach its boost state, then clicks
                    // its sprite to open the confirm dialog.
                    for (int frame = 0; frame < 100 && !(boost.unitState is UnitStateBoostMvSpd); frame++)
                        EngineLoop.RunFrame(0.1f);
                    context.View.GetSubView<UnitsSubView>().GetUnitView(boost.instanceId).UnitSprite.OnPointerClick(null);
                    return MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<BoostConfirmDialog>();
                }
                List<float> cooldowns = new List<float>();
                // Two dismissals. Each presses the dialog's "CloseButton", waits for the boost
                // unit id to drop to 0 or below, then reads the new cooldown length; the test
                // expects 120 s, then 150 s.
                for (int n = 1; n <= 2; n++)
                {
                    TapBoost(SpawnBoost()).transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 200 && investor.mvSpdUnitInstanceId > 0; frame++)
                        EngineLoop.RunFrame(0.1f);
                    cooldowns.Add(game.persistVarsManager.GetVar<IdleTimer>(cdKey).durationSec);
                }
                Assert.Equal(new[] { 120f, 150f }, cooldowns);

                Unit claimed = SpawnBoost();
                // The perk is set with 100 s left. The ad claim resets it to 180 s rather than
                // adding to it, and tiny frames run until it passes 150.
                game.UpdateMetaPerk("WatchAdMvSpdSharedPerkTemplate", PerkStatus.Equipped, 0, KeyValueGeneric.Create("unlockTillIdleTimer", IdleTimer.Create(0, 100f)));
                TapBoost(claimed).adClaimButton.button.onClick.Invoke();
                for (int frame = 0; frame < 30 && InvestorGardenAISubControllerExt.GetPerkSecLeft("WatchAdMvSpdSharedPerkTemplate", context) < 150f; frame++)
                    EngineLoop.RunFrame(0.001f);
                Assert.Equal(180f, InvestorGardenAISubControllerExt.GetPerkSecLeft("WatchAdMvSpdSharedPerkTemplate", context));

                // With a crop floor open the investor comes; a tap on him waiting with his reward opens its claim, whose ad
                // button pays it; a tap on him still walking in does nothing.
                game.UnlockFloorOnly("Carrot001CropTemplate");
                Unit investorUnit = null;
                bool tappedEarly = false;
                // Up to 300 s for the investor to reach his reward state. The first frame he
                // exists before that, one early tap is made, and it must open no claim view.
                for (int frame = 0; frame < 3000 && !(investorUnit?.unitState is UnitStateInvestorReward); frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    investorUnit = game.GetUnit(investor.investorInstanceId) as Unit;
                    if (!tappedEarly && investorUnit != null && !(investorUnit.unitState is UnitStateInvestorReward))
                    {
                        context.View.GetSubView<UnitsSubView>().GetUnitView(investorUnit.instanceId).UnitSprite.OnPointerClick(null);
                        Assert.Null(MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<InvestorRewardClaimView>());
                        tappedEarly = true;
                    }
                }
                Assert.True(tappedEarly);
                // The tap on the waiting investor opens the claim. Its ad button closes it at
                // once, and the reward lands within a second.
                context.View.GetSubView<UnitsSubView>().GetUnitView(investorUnit.instanceId).UnitSprite.OnPointerClick(null);
                InvestorRewardClaimView claim = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<InvestorRewardClaimView>();
                // The reward is read before the press, so the gain can be checked against it.
                LootChest reward = investor.GetOrGenInvestorReward();
                IdleNum before = game.GetResourceCount(reward.specType);
                claim.adClaimButton.button.onClick.Invoke();
                Assert.False(claim.IsOpen);
                for (int frame = 0; frame < 10; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Equal((double)(before + reward.dropCount), (double)game.GetResourceCount(reward.specType));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that an investor claim whose ad fails to play pays nothing and keeps the reward
        /// for the next claim.
        /// </summary>
        [Fact]
        public void AG_18_AnInvestorsClaimWhoseAdDoesNotPlayKeepsHisRewardForTheNextClaim()
        {
            string output = StartTests.Run(() =>
            {
                // No network fills an ad (in a cohort without cross promotion) when the investor comes.
                global::Miraren.ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.Monetize2Control;
                IronSource.Agent.NoFill = true;
                List<global::Miraren.Ads.SkyAppLovinAd> ads = null;
                // The finally restores the global ad flags and the A/B override whatever the
                // outcome, since they are not part of this test's garden.
                try
                {
                    GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                    GardenGame game = context.Game;
                    global::Miraren.Ads.SkyAdsSubManager adsSub = MetaManager.instance.GetSubManager<global::Miraren.Ads.SkyAdsSubManager>();
                    ads = ((global::Miraren.Ads.SkyAdsApplovinSubWorker)adsSub.GetSubWorkerByType(typeof(global::Miraren.Ads.SkyAdsApplovinSubWorker))).skyAppLovinAds;
                    ads.ForEach(ad => ad.isNoFill = true);
                    InvestorGardenAISubController investor = context.Ai.GetAISubController<InvestorGardenAISubController>();
                    // The stage is set to 2 directly, where AG_18 reaches the investor by playing
                    // two gardens through.
                    game.SetPlayerStat(PlayerStat.CurrentSubChapStage, 2);
                    game.UnlockFloorOnly("Carrot001CropTemplate");
                    Unit investorUnit = null;
                    for (int frame = 0; frame < 3000 && !(investorUnit?.unitState is UnitStateInvestorReward); frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                        investorUnit = game.GetUnit(investor.investorInstanceId) as Unit;
                    }
                    Assert.False(adsSub.IsReady(true));
                    LootChest reward = investor.GetOrGenInvestorReward();
                    IdleNum before = game.GetResourceCount(reward.specType);
                    // Taps the investor, presses the claim's ad button, then waits up to 3 s for
                    // the reward's resource to change.
                    void ClaimByAd()
                    {
                        context.View.GetSubView<UnitsSubView>().GetUnitView(investorUnit.instanceId).UnitSprite.OnPointerClick(null);
                        MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<InvestorRewardClaimView>().adClaimButton.button.onClick.Invoke();
                        for (int frame = 0; frame < 30 && (double)game.GetResourceCount(reward.specType) == (double)before; frame++)
                            EngineLoop.RunFrame(0.1f);
                    }

                    // The ad fails: nothing is paid, and the investor waits on with his reward; once ads fill, his claim pays it.
                    ClaimByAd();
                    Assert.Equal((double)before, (double)game.GetResourceCount(reward.specType));
                    IronSource.Agent.NoFill = false;
                    ads.ForEach(ad => ad.isNoFill = false);
                    // Frames of 0.5 s run until an ad is ready again, for up to 15 s.
                    for (int frame = 0; frame < 30 && !adsSub.IsReady(true); frame++)
                        EngineLoop.RunFrame(0.5f);
                    ClaimByAd();
                    Assert.Equal((double)(before + reward.dropCount), (double)game.GetResourceCount(reward.specType));
                }
                finally
                {
                    IronSource.Agent.NoFill = false;
                    ads?.ForEach(ad => ad.isNoFill = false);
                    global::Miraren.ClientConfig.config.abTestOverride = 0;
                }
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that a gardener's harvest applies every multiplier, and that a Perfect tip pays
        /// ten times the harvest.
        /// </summary>
        [Fact]
        public void AG_04_AGardenersHarvestTakesEveryMultiplierAndAPerfectTipPaysTenTimesTheHarvest()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                CropFloorDef carrot = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).cropFloorDefs[0];
                game.UnlockFloorOnly(carrot.defId);
                // A carrot floor at level 350 has ten stars: 2^10 times the shipped harvest of 1.
                game.floorManager.GetFloor(carrot.defId).lvl = 349;
                Assert.Equal(1024.0, (double)game.GetCropHarvestValue(carrot.defId));
                // The ribbon hat a first outfit box gives, levelled to 19: outfit profit 0.2. No heart level gives a harvest or tip boost (both 1).
                game.outfitManager.GetOrAdd("HdBabyRibbonOutfitTemplate").lvl = 19;

                // The shipped epic gardener: profit x2 and a Perfect tip on each harvest.
                Unit gardener = game.GetUnit(context.Ai.CreateNewStaff(carrot.defId, "Gardener006StaffUnitTemplate", carrot.GetStaffPlacementId(0)));
                // Up to 20 s for the gardener to pick up a crop.
                for (int frame = 0; frame < 600 && !(gardener.unitState is UnitStateCarryCrop); frame++)
                    EngineLoop.RunFrame(1f / 30f);
                // The carried value is 1024 × 2 (gardener) × 1.2 (outfit, 1 + 0.2) = 2457.6. The
                // box holds ten times that, 24,576, from the Perfect tip.
                Assert.Equal(1024 * 2 * 1.2, (double)((UnitStateCarryCrop)gardener.unitState).value.dropCount, 2);
                Assert.Equal(1024 * 2 * 1.2 * 10, (double)game.floorManager.GetFloor(carrot.defId).itemBoxManager.GetOrAddItemBox(carrot.GetItemBoxId()).totalItemValue, 2);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that tapping a box of five coins claims them all and sends five icons flying up.
        /// </summary>
        [Fact]
        public void AG_12_ATapOnABoxOfFiveCoinsClaimsThemAndFliesFiveUp()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                ItemBoxMultiView boxView = (ItemBoxMultiView)context.View.GetSubView<ItemsSubView>().GetItemBoxView("MamaBearItemBox");
                LootFlyUpSender sender = MetaManager.instance.view.GetSubView<LootGainSubView>().flyUpSender;
                IdleNum gold = game.GetResourceCount(SpecType.Gold);

                // The lounge's Mama Bear box is given 5 items worth 50 in all.
                game.UpdateItemBox("LoungeFloorDef", "MamaBearItemBox", 5, new IdleNum(50), Vector2.zero);
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(0.1f);
                // After three seconds the view shows 5 items and the UI box is active.
                Assert.Equal(5, boxView.ItemViews.Count);
                Assert.True(boxView.UiItemBoxView.gameObject.activeSelf);

                // One tap claims all 50 gold, empties the box and its view, and takes 5 coin icons
                // from the fly-up pool. Three seconds later every icon is back in the pool.
                boxView.UiItemBoxView.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.Equal(5, sender.lootSpritePool.inUseCount);
                Assert.Equal("Icon_Coin", sender.lootSpritePool.GetActiveObject<LootFlyUpIcon>(0).rndr.sprite.spriteName);
                Assert.Equal((double)gold + 50, (double)game.GetResourceCount(SpecType.Gold));
                Assert.Equal(0, game.floorManager.GetFloor("LoungeFloorDef").itemBoxManager.GetOrAddItemBox("MamaBearItemBox").numItems);
                Assert.Empty(boxView.ItemViews);
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Equal(0, sender.lootSpritePool.inUseCount);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks how many cans the incubator stacks for 120 pet food.
        /// </summary>
        [Fact]
        public void AG_12_TheIncubatorStacksFiftyTwoCansFor120PetFood()
        {
            string output = StartTests.Run(() =>
            {
                // A fixed clock and event id give the pet event a known state. 120 food is held,
                // and chapter 2 opens pets.
                StartTests.SetClock(2027, 4, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                game.petEventManager.ResetToNewEvent("PetGeneric_2027_04");
                game.petEventManager.eventPet = Pet.CreateNew("Pet001PetUnitTemplate", 0, -1);
                game.petEventManager.ModPetFood(120);

                game.SetPlayerStat(PlayerStat.MainChapter, 2);

                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>().button.onClick.Invoke();
                UIPetIncubatorView incubator = MetaManager.instance.view.GetSubView<global::Miraren.View.OverlaySubView>().GetOpenedOverlay<UIPetIncubatorView>();
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(0.1f);
                // The food stack is expected to show 52 items for the 120 food.
                Assert.Equal(52, incubator.foodStackView.ItemCount);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that the first coins guide points at the box, and that one tap there claims the
        /// coins and completes both coin guides.
        /// </summary>
        [Fact]
        public void TheFirstCoinsGuidePointsAtTheBoxAndATapThereClaimsAndEndsBothCoinGuides()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetGardenTestDay();
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                GardenGame game = context.Game;
                // The house intro guide is marked done before the first frame, leaving the
                // garden's coin guides to run.
                game.guideManager.completedGuideIds.Add(GuideAIHouseIntroTutorialSubController.TUTORIAL_ID);
                if (!game.IsFloorUnlocked("Carrot001CropTemplate"))
                    game.UnlockFloorOnly("Carrot001CropTemplate");
                for (int frame = 0; frame < 300; frame++)
                    EngineLoop.RunFrame(0.1f);
                ItemBoxMultiView boxView = (ItemBoxMultiView)context.View.GetSubView<ItemsSubView>().GetItemBoxView("MamaBearItemBox");
                // The guide's 6 coins, and those the two avatars, who work the garden, harvest (as many as their random walks allow).
                Assert.InRange(boxView.ItemViews.Count, 6, 30);
                // The tutorial hand's target is the box's UI button.
                Assert.Equal(boxView.UiItemBoxView.button, MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView.HandPointerTarget.GetComponent<UIButton>());

                boxView.UiItemBoxView.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // Checked before the next frame, in which an avatar may already drop a new coin into the box.
                Assert.Equal(0, game.floorManager.GetFloor("LoungeFloorDef").itemBoxManager.GetOrAddItemBox("MamaBearItemBox").numItems);
                // One frame later both coin guides are recorded as completed.
                EngineLoop.RunFrame(0.1f);
                Assert.Contains("GardenPickUpCoin", game.guideManager.completedGuideIds);
                Assert.Contains("GardenDropFirstCoins", game.guideManager.completedGuideIds);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that a coin past a full box bounces to the floor and is picked up for its reduced
        /// value.
        /// </summary>
        [Fact]
        public void ACoinPastAFullBoxBouncesToTheFloorAndIsPickedUpForItsReducedValue()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                IdleNum gold = game.GetResourceCount(SpecType.Gold);

                // Of the two gold chests passed, the picked-up coin pays the first, 7, not the 10.
                // The item shows in the view at once and is gone within 6 s.
                long itemId = game.DropItemBoxOverflow("GoldItemTemplate", "LoungeFloorDef", Vector2.zero, new Vector2(1f, 0.2f), LootChest.ChestGold(new IdleNum(7)), LootChest.ChestGold(new IdleNum(10)));
                Assert.NotNull(context.View.GetSubView<ItemsSubView>().GetItemView(itemId));
                for (int frame = 0; frame < 60 && game.GetItem(itemId) != null; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Null(game.GetItem(itemId));
                Assert.Equal((double)gold + 7, (double)game.GetResourceCount(SpecType.Gold));
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Checks that a prestige before every quest is done throws and leaves the chapter as it
        /// was.
        /// </summary>
        [Fact]
        public void APrestigeBeforeEveryQuestIsDoneThrowsAndLeavesTheChapter()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenGame game = context.Game;
                EngineLoop.RunFrame(0.25f);
                // One quest short of all of them.
                game.questManager.questsCompleted = game.cachedQuests.Length - 1;

                // Prestige throws UnityException, and the chapter and sub-chapter stay at 0 and 0.
                Assert.Throws<UnityException>(() => context.Ai.Prestige());
                Assert.Equal((0, 0), (game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterNum), game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SubchapterNum)));
            });
        }
    }
}
