using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeLootGainTests
    {
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            return new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
        }

        [Fact]
        public void TC_63_FlyUpSupportFalseForNullChestsTrueForEmpty()
        {
            LootGainSubView lootGain = StartCafe().view.GetSubView<LootGainSubView>();
            Assert.False(lootGain.IsSupportFlyUpLootGainByChests(null));
            Assert.True(lootGain.IsSupportFlyUpLootGainByChests(new List<LootData.Chest>()));
        }

        [Fact]
        public void LootGainWithNullChestsStillCallsDoneOnce()
        {
            CoreGameScene scene = StartCafe();
            int done = 0;
            scene.view.GetSubView<LootGainSubView>().PlayLootGain(scene.game, scene.view, null, null, default, true, default, () => done++);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(1, done);
        }

        [Fact]
        public void NewestReceiverOfASpecTypeWins()
        {
            LootGainSubView lootGain = StartCafe().view.GetSubView<LootGainSubView>();
            LootGainReceiver older = new GameObject("Older").AddComponent<LootGainReceiver>();
            LootGainReceiver newer = new GameObject("Newer").AddComponent<LootGainReceiver>();
            lootGain.RegisterLootGainReceiver(older);
            lootGain.RegisterLootGainReceiver(newer);
            lootGain.RegisterLootGainReceiver(older);
            Assert.Same(newer, lootGain.GetLootGainReceiverBySpecType(newer.specType));
            lootGain.UnregisterLootGainReceiver(newer);
            Assert.Same(older, lootGain.GetLootGainReceiverBySpecType(older.specType));
        }
    }
}
