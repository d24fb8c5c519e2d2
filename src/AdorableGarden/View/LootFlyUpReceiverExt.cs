/*
 * Links a loot receiver to the LootGainSubView registry as it is enabled and disabled. When flying
 * loot reaches the receiver, it places a pooled effect at the receiver's location and raises the
 * receiver's events.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class LootFlyUpReceiverExt {
        public static void OnEnable(this LootFlyUpReceiver receiver) {
            var lootGainSubView = MetaManager.instance?.view?.GetSubView<LootGainSubView>();
            if (lootGainSubView == null) return;
            lootGainSubView.RegisterFlyUpReceiver(receiver);
        }

        public static void OnDisable(this LootFlyUpReceiver receiver) {
            // With receiveOnDisabled set, the receiver stays registered while disabled, so it can
            // still be picked as a fly-up target.
            if (receiver.receiveOnDisabled) return;
            var lootGainSubView = MetaManager.instance?.view?.GetSubView<LootGainSubView>();
            if (lootGainSubView == null) return;
            lootGainSubView.UnregisterFlyUpReceiver(receiver);
        }

        public static void OnLootSendStart(this LootFlyUpReceiver receiver, LootFlyUpSender sender, Transform parent) {
            receiver.onLootSendStart?.Invoke();
        }

        public static void OnLootReceived(this LootFlyUpReceiver receiver, LootFlyUpSender sender, Transform parent) {
            if (receiver == null) return;
            float immuneReceiveDur = 0.33f;
            // Arrivals within 0.33 seconds of the last accepted one are dropped with no effect, no
            // event and no timestamp update. Arrivals at 1.0, 1.1 and 1.4 seconds play at 1.0 and
            // 1.4 only.
            if (Time.time - receiver.LastReceiveTime < immuneReceiveDur) {
                return;
            }
            var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            var onReceiveVfxObj = lootGainSubView.vfxLootReceivePool.Get();
            if (parent != null) {
                onReceiveVfxObj.transform.SetParent(parent, false);
            }
            else {
                onReceiveVfxObj.transform.SetParent(lootGainSubView.vfxLootReceivePool.GetActiveParent(), false);
            }
            onReceiveVfxObj.transform.position = receiver.location.position;

            receiver.LastReceiveTime = Time.time;
            receiver.onLootReceived?.Invoke();
        }
    }
}
