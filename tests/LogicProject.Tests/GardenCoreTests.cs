/*
 * xUnit tests that start a garden scene and then check buffs, costs and rewards, floors and units,
 * queued AI actions and the garden view layout. StartGarden must run first in each scene test,
 * because it builds the managers and runs one frame before the context is read. StartTests.Run
 * wraps each scene test and returns its captured output, which AG_20 searches for a log line.
 * AG_20 checks its captured values after Run returns, while the other scene tests assert inside
 * it. UnitRunsItsQueuedActionsInOrder builds a Unit directly and needs no scene.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using Pathfinding;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenCoreTests
    {
        /// <summary>
        /// Test buff that records whether the manager already listed it when OnBuffActivate ran, so
        /// the test can check that Add inserts a buff before activating it.
        /// </summary>
        class PriorityBuff : Buff
        {
            public bool wasListedOnActivate;

            public PriorityBuff(int priority)
            {
                this.priority = priority;
            }

            public override void OnBuffActivate(LogicContext context)
            {
                // The cast assumes a GardenLogicContext; any other context type throws
                // InvalidCastException here.
                wasListedOnActivate = ((GardenLogicContext)context).Ai.buffManager.buffs.Contains(this);
            }
        }

        /// <summary>
        /// Sets the test day, creates MetaManager and then GardenGameManager, and runs one 1/30 s
        /// frame before reading manager.context.
        /// </summary>
        static GardenLogicContext StartGarden()
        {
            StartTests.SetGardenTestDay();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_20_BuffsOrderedByPriorityAndUnknownNameOnlyLogs()
        {
            List<Buff> buffs = null;
            PriorityBuff added = null;
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                BuffManager manager = context.Ai.buffManager;
                // Adding 5, 3, 3, 1 and then another 3 must give 5, 3, 3, 3, 1 with the new buff
                // at index 3, so an equal priority goes after the ones already listed.
                foreach (int priority in new[] { 5, 3, 3, 1 })
                {
                    manager.Add(context, new PriorityBuff(priority));
                }
                added = new PriorityBuff(3);
                manager.Add(context, added);
                // An unknown type name is checked only through the log message asserted below.
                manager.Add(context, "BuffNoSuchType");
                buffs = manager.buffs;
            });

            Assert.Equal(new[] { 5, 3, 3, 3, 1 }, buffs.OfType<PriorityBuff>().Select(b => b.priority));
            Assert.Same(added, buffs[3]);
            Assert.True(added.wasListedOnActivate);
            Assert.Contains("[BuffManager].Add failed to find buff of type: BuffNoSuchType", output);
        }

        [Fact]
        public void ReplaceBuffUndoesTheOneItReplacesAndMarkedBuffsLeave()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                IdleStat food = context.Game.idleStatsManager.GetOrAdd(IdleStatsType.FoodPerSec);
                BuffManager manager = context.Ai.buffManager;
                // Adding BuffPermaX2 twice leaves one instance and a multiplier of 2.0, not 4.0,
                // so the earlier buff's effect is undone before the new one applies.
                manager.Add(context, "BuffPermaX2");
                manager.Add(context, "BuffPermaX2");
                Assert.Single(manager.buffs.OfType<BuffPermaX2>());
                Assert.Equal(2.0, (double)food.mul);

                // MarkToDelete only flags the buff; removal and the return of mul to 1.0 happen on
                // the next frame.
                manager.buffs.OfType<BuffPermaX2>().First().MarkToDelete();
                EngineLoop.RunFrame(1f / 30f);
                Assert.Empty(manager.buffs.OfType<BuffPermaX2>());
                Assert.Equal(1.0, (double)food.mul);
            });
        }

        [Fact]
        public void AG_17_CostCurveAndNullCostIsAffordable()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // A null cost counts as affordable.
                Assert.True(context.Game.IsHaveEnough(null));
                Assert.Equal(1.0, (double)DifficultyCostCurve.GetMul(0));
                // The expected value for 40 is 30 factors of 1.12 times 10 factors of 1.06,
                // compared to 9 decimal places.
                Assert.Equal(System.Math.Pow(1.12, 30) * System.Math.Pow(1.06, 10), (double)DifficultyCostCurve.GetOutfitGroupMult(40), 9);
            });
        }

        [Fact]
        public void CostsAreCheckedBeforeAnythingIsSpentAndGrantsReportTheirDelta()
        {
            StartTests.Run(() =>
            {
                GardenGame game = StartGarden().Game;
                List<double> updates = new List<double>();
                // Records the signed delta of every resource update, in the order they arrive.
                game.ModelEventResourceUpdated += data => updates.Add((double)data.delta);

                game.GrantLoot(LootChest.ChestGold(30));
                // 50 is more than the 30 coins held, so this throws and the balance stays 30; only
                // +30 and -30 ever reach updates.
                Assert.Throws<UnityException>(() => game.ConsumeCost(LootChest.ChestGold(50)));
                Assert.Equal(30.0, (double)game.GetResourceCount(SpecType.Coin));
                game.ConsumeCost(LootChest.ChestGold(30));

                Assert.Equal(0.0, (double)game.GetResourceCount(SpecType.Coin));
                Assert.Equal(new[] { 30.0, -30.0 }, updates);
            });
        }

        [Fact]
        public void StartOpensTheLoungeAndUnitsAreFoundOnAnyFloor()
        {
            StartTests.Run(() =>
            {
                GardenGame game = StartGarden().Game;
                // After start the first floor is at level 0 and the other two are at -1.
                Assert.Equal(new[] { 0, -1, -1 }, game.floorManager.floors.Values.Select(f => f.lvl));
                List<EventData> events = new List<EventData>();
                game.ModelEventUnit += events.Add;
                Floor cropFloor = game.floorManager.GetFloor("Tomato001CropTemplate");
                Unit gardener = cropFloor.unitsManager.Create("Gardener002StaffUnitTemplate");
                // The gardener enters at (2, 3); the move to (4, 3) raises x, so it turns right
                // and raises a face-direction event before the move event.
                cropFloor.UnitEnterFloor(1, gardener, new PlacementSettings(false, new Vector3(2f, 3f, 0f), Vector3.one, 0));
                gardener.MoveTo(new Vector2(4f, 3f));

                Assert.Same(gardener, game.GetUnit(gardener.instanceId));
                Assert.Equal("Tomato001CropTemplate", game.GetFloorIdByUnitId(gardener.instanceId));
                Assert.Equal(gardener.instanceId, game.GetUnitIdByTemplateId("Gardener002StaffUnitTemplate"));
                // A template id with no unit gives -1.
                Assert.Equal(-1L, game.GetUnitIdByTemplateId("Investor001UnitTemplate"));
                Assert.True(gardener.isFaceRight);
                cropFloor.UnitExitFloor(gardener);
                Assert.Null(game.GetUnit(gardener.instanceId));
                Assert.Equal(new[] { "ModelEventUnitEnteredData", "ModelEventUnitFaceDirectionData", "ModelEventUnitMovedData", "ModelEventUnitExitedData" },
                    events.Select(e => e.GetType().Name));
            });
        }

        [Fact]
        public void UnitRunsItsQueuedActionsInOrder()
        {
            // No scene is started here, and OnUpdate below gets a null context.
            Unit unit = new Unit(1, "Gardener001StaffUnitTemplate");
            AIAction first = new AIAction(1);
            AIAction next = new AIAction(2);
            unit.ai.aiActions.Add(first);
            unit.ai.aiActions.Add(next);
            // One 0.1 s update completes only the first action; GetAIActionOfType("AIAction") then
            // returns next, so the completed action no longer comes first.
            unit.ai.OnUpdate(null, 0.1f, unit);

            Assert.True(first.isCompleted);
            Assert.False(next.isCompleted);
            Assert.Same(next, unit.ai.GetAIActionOfType("AIAction"));
        }

        [Fact]
        public void AG_74_GardenRoomStacksItsFloorsAndSizesThePathGridToThem()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                GardenView gardenView = context.View.GetSubView<GardenSubView>().GardenView;
                GridGraph graph = PathfindingUtil.GetGraphByName(context.View.astarPathGraphName);

                // A lounge of 3 plus 2 crop floors x 3 is 9 high; with a lounge height below, 12 rows of 1.
                Assert.Equal(new[] { 3f, 6f }, gardenView.CropFloorViews.Select(floor => floor.transform.localPosition.y));
                Assert.Equal(9f, gardenView.roof.localPosition.y);
                Assert.Equal(12, graph.Depth);
                Assert.Equal(3f, graph.center.y);
                // Two render sources, one for each of the two crop floors.
                Assert.Equal(2, gardenView.CropRenderSrcIds.Count);
            });
        }
    }
}
