using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's fly-up layer under the MetaView: loot flies from the screen to the receivers registered per spec type;
    /// LootGainSubViewExt holds its logic.
    /// </summary>
    public partial class LootGainSubView : MonoBehaviour
    {
        public LootFlyUpSender flyUpSender;
        public Canvas flyingLootLabelCanvas;
        public UIObjectPool flyingLootLabelPool;
        public UIObjectPool vfxLootReceivePool;
        public Dictionary<SpecType, List<LootFlyUpReceiver>> FlyUpReceivers = new Dictionary<SpecType, List<LootFlyUpReceiver>>();

        /// <summary>
        /// A blank prefab has no parts: its canvas over its own UI camera, the sender on it with the
        /// flying icons' pool, and the pools of labels and collect and receive effects are made here,
        /// as the prefab's children.
        /// </summary>
        void Awake()
        {
            if (flyingLootLabelCanvas == null)
            {
                flyingLootLabelCanvas = GardenView.Part<Canvas>(transform, "Canvas");
                flyingLootLabelCanvas.worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            }
            if (flyUpSender == null)
            {
                flyUpSender = GardenView.Part<LootFlyUpSender>(flyingLootLabelCanvas.transform, "FlyUpSender");
                flyUpSender.lootSpritePool = GardenView.Part<UIObjectPool>(flyUpSender.transform, "LootSpritePool");
                flyUpSender.startSpeedMin = 1f;
                flyUpSender.startSpeedMax = 2f;
                flyUpSender.speedMax = 40f;
                flyUpSender.accelMin = 40f;
                flyUpSender.accelMax = 60f;
                flyUpSender.distToAccelPower = 1f;
            }
            flyingLootLabelPool = flyingLootLabelPool != null ? flyingLootLabelPool : GardenView.Part<UIObjectPool>(flyingLootLabelCanvas.transform, "FlyingLootLabelPool");
            vfxLootCollectPool = vfxLootCollectPool != null ? vfxLootCollectPool : GardenView.Part<UIObjectPool>(flyingLootLabelCanvas.transform, "VfxLootCollectPool");
            vfxLootReceivePool = vfxLootReceivePool != null ? vfxLootReceivePool : GardenView.Part<UIObjectPool>(flyingLootLabelCanvas.transform, "VfxLootReceivePool");
            this.OnInitialize();
        }

        /// <summary>
        /// overlayAbove: the loot flies on the game view's layer, under what overlays it; false
        /// flies it on the sender's own canvas, to the MetaView's receivers.
        /// </summary>
        public void FlyUpLoot(BaseGame game, BaseGameView gameView, LootChest chest, Vector2 fromScreenPos,
            LootFlyUpReceiver receiver = null, Transform parent = null, bool overlayAbove = true)
        {
            this.FlyUpLootByChest(game, gameView, chest, fromScreenPos, receiver, parent, overlayAbove);
        }

        public void FlyUpLoot(BaseGame game, BaseGameView gameView, SpecType specType, IdleNum dropCount, Vector2 fromScreenPos,
            LootFlyUpReceiver receiver = null, Transform parent = null, bool isAttachToGameView = true)
        {
            this.FlyUpLootBySpecType(game, gameView, specType, dropCount, fromScreenPos, receiver, parent, isAttachToGameView);
        }
    }
}
