/*
 * Drives the cafe's loot-gain sub view through a freshly built cafe scene and checks the results
 * frame by frame. Each test clears the engine loop and adds a MetaManager object before the cafe
 * is built, because the chest overlay is read from MetaManager's meta view. A tap is simulated by
 * setting Input.touches for one frame and clearing it on the next. The tests cover null and empty
 * chest lists, the rule that the done callback runs once and only after the overlay closes, and
 * which registered receiver answers a spec type.
 */
using System.Collections.Generic;
using Miraren;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeLootGainTests
    {
        /// <summary>
        /// Same order as the other suites: a cleared loop, then a MetaManager object, then the
        /// built cafe.
        /// </summary>
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            return StartTests.StartBuiltCafe();
        }

        [Fact]
        public void TC_63_FlyUpSupportFalseForNullChestsTrueForEmpty()
        {
            LootGainSubView lootGain = StartCafe().view.GetSubView<LootGainSubView>();
            // A null chest list reports no fly-up support, while an empty list does.
            Assert.False(lootGain.IsSupportFlyUpLootGainByChests(null));
            Assert.True(lootGain.IsSupportFlyUpLootGainByChests(new List<LootData.Chest>()));
        }

        [Fact]
        public void LootGainWithNullChestsStillCallsDoneOnce()
        {
            CoreGameScene scene = StartCafe();
            int done = 0;
            // Even with null chests, one frame is enough for the done callback to run, and it runs
            // exactly once.
            scene.view.GetSubView<LootGainSubView>().PlayLootGain(scene.game, scene.view, (IEnumerable<LootData.Chest>)null, null, default, true, default, () => done++);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(1, done);
        }

        [Fact]
        public void ChestListOverlayClosesOnTapThenCallsDone()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = StartTests.StartBuiltCafe();
            var chests = new List<LootData.Chest> { LootData.Chest.ChestGems(5), LootData.Chest.ChestGems(3) };
            int done = 0;
            scene.view.GetSubView<LootGainSubView>().PlayLootGain(scene.game, scene.view, chests, null,
                new LootGainSubView.LootGainOverlayOptions { showItemListOnly = true }, false, default, () => done++);
            EngineLoop.RunFrame(0.1f);
            UIChestOpeningView overlay = MetaManager.MetaView.GetSubView<UIChestOpeningView>();
            Assert.True(overlay.isOpen);
            Assert.Equal(2, overlay.listPool.GetActiveObjects<global::Miraren.UI.MetaUI.UIChest>().Count);
            Assert.Equal(0, done);

            // A Began touch for one frame, then no touches. The two further frames give the
            // overlay time to close and call done.
            Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
            EngineLoop.RunFrame(0.1f);
            Input.touches = new Touch[0];
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.False(overlay.isOpen);
            Assert.Equal(1, done);
        }

        [Fact]
        public void ABundleWithAChestThatHasNoPageIsTappedThroughAndTheOverlayCloses()
        {
            // The icebreaker bundle's tickets, gems and spades: spades have no page of their own, the others still get
            // theirs, and the taps close the overlay.
            CoreGameScene scene = StartCafe();
            var chests = new List<LootData.Chest> { LootData.Chest.ChestAdSkipTix(5), LootData.Chest.ChestGems(200), LootData.Chest.ChestSpade(4) };
            int done = 0;
            scene.view.GetSubView<LootGainSubView>().PlayLootGain(scene.game, scene.view, chests, null, default, false, default, () => done++);
            UIChestOpeningView overlay = MetaManager.MetaView.GetSubView<UIChestOpeningView>();
            // Touch and no-touch frames alternate, up to 200 frames, and the loop stops once done
            // fires. This taps through every chest page, including the spade chest that has no
            // page of its own.
            for (int frame = 0; frame < 200 && done == 0; frame++)
            {
                Input.touches = frame % 2 == 0 ? new[] { new Touch { phase = TouchPhase.Began } } : new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            Input.touches = new Touch[0];
            Assert.False(overlay.isOpen);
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
            // Both fresh receivers share the default spec type. Registering the older one again
            // must not put it ahead of the newer one. Once the newer one is unregistered, the
            // older one answers.
            lootGain.RegisterLootGainReceiver(older);
            Assert.Same(newer, lootGain.GetLootGainReceiverBySpecType(newer.specType));
            lootGain.UnregisterLootGainReceiver(newer);
            Assert.Same(older, lootGain.GetLootGainReceiverBySpecType(older.specType));
        }
    }
}
