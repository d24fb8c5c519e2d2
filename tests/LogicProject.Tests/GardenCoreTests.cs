using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenCoreTests
    {
        class PriorityBuff : Buff
        {
            public bool wasListedOnActivate;

            public PriorityBuff(int priority)
            {
                this.priority = priority;
            }

            public override void OnBuffActivate(LogicContext context)
            {
                wasListedOnActivate = ((GardenLogicContext)context).Ai.buffManager.buffs.Contains(this);
            }
        }

        static GardenLogicContext StartGarden()
        {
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
                foreach (int priority in new[] { 5, 3, 3, 1 })
                {
                    manager.Add(context, new PriorityBuff(priority));
                }
                added = new PriorityBuff(3);
                manager.Add(context, added);
                manager.Add(context, "BuffNoSuchType");
                buffs = manager.buffs;
            });

            Assert.Equal(new[] { 5, 3, 3, 3, 1 }, buffs.Select(b => b.priority));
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
                manager.Add(context, "BuffPermaX2");
                manager.Add(context, "BuffPermaX2");
                Assert.Single(manager.buffs);
                Assert.Equal(2.0, (double)food.mul);

                manager.buffs[0].MarkToDelete();
                EngineLoop.RunFrame(1f / 30f);
                Assert.Empty(manager.buffs);
                Assert.Equal(1.0, (double)food.mul);
            });
        }
    }
}
