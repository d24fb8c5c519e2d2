/*
 * Holds the cafe's reward presentation: the receivers that icons fly to, a sender, and the option
 * structs. Every check and animation runs in LootGainSubViewController, with this view passed
 * along. Callers ask whether a spec type or chest supports a fly-up or an unlock ceremony, then
 * play a fly-up, a loot gain overlay or both, and receivers are registered and unregistered
 * through this view. Every play method takes a done callback, and the enumerator variants return a
 * routine for the caller to run.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe's reward presentation (fly-ups, chest opening, unlock ceremonies) and the counters icons fly to.
    /// </summary>
    public partial class LootGainSubView : MonoBehaviour
    {
        /// <summary>
        /// Where icons fly from and to (world space; null: the pointer and the receiver), and how they look.
        /// </summary>
        public partial struct FlyupOptions
        {
            public Vector2? startWorldPos;
            public Vector2? endWorldPos;
            public LootGainReceiver receiver;
            public bool playAudio;
            public bool useOneIconOnly;
            public bool hideText;
            public string overrideText;

            /// <summary>
            /// Icons fly from worldStartPos with suffix (e.g. "+5") as their text; showTotal false hides the text. The
            /// cafe flies spec-type icons only, so useToken (an event-token icon) changes nothing.
            /// </summary>
            public FlyupOptions(Vector2? worldStartPos = null, bool flyupUseOneIconOnly = false, bool useToken = false, string suffix = null, bool showTotal = true)
            {
                // The constructor always leaves endWorldPos and receiver null and playAudio off; a
                // caller that needs them sets the fields after construction.
                startWorldPos = worldStartPos;
                endWorldPos = null;
                receiver = null;
                playAudio = false;
                useOneIconOnly = flyupUseOneIconOnly;
                // showTotal is inverted into hideText, so the default of true shows the text.
                hideText = !showTotal;
                // The suffix becomes the override text, so a null suffix sets no override.
                overrideText = suffix;
            }
        }

        public struct LootGainOverlayOptions
        {
            public string title;
            public bool showItemListOnly;
            /// <summary>
            /// Null unless it is passed to the constructor.
            /// </summary>
            public SkyAssetPrefab chestPrefab;

            public LootGainOverlayOptions(string title, bool showItemListOnly, SkyAssetPrefab chestPrefab = null)
            {
                this.title = title;
                this.showItemListOnly = showItemListOnly;
                this.chestPrefab = chestPrefab;
            }
        }

        public List<LootGainReceiver> lootGainReceivers;
        public LootGainSender lootGainSender;
        public SkyAssetPrefab chestOpeningViewPrefab;

        void Awake()
        {
            // A sender is added when the prefab has none, so one is there after Awake.
            if (lootGainSender == null)
                lootGainSender = gameObject.AddComponent<LootGainSender>();
        }

        /// <summary>
        /// Each method below forwards to LootGainSubViewController with this view, and the Is
        /// checks return its answer unchanged.
        /// </summary>
        public bool IsSupportFlyUpLootGainBySpecType(SpecType specType) => LootGainSubViewController.IsSupportFlyUpLootGainBySpecType(this, specType);

        public bool IsSupportFlyUpLootGainByChest(LootData.Chest chest) => LootGainSubViewController.IsSupportFlyUpLootGainByChest(this, chest);

        public bool IsSupportFlyUpLootGainByChests(IEnumerable<LootData.Chest> chests) => LootGainSubViewController.IsSupportFlyUpLootGainByChests(this, chests);

        public bool IsSupportUnlockCeremonyBySpecType(SpecType specType) => LootGainSubViewController.IsSupportUnlockCeremonyBySpecType(this, specType);

        public LootGainReceiver GetLootGainReceiverBySpecType(SpecType specType) => LootGainSubViewController.GetLootGainReceiverBySpecType(this, specType);

        public void RegisterLootGainReceiver(LootGainReceiver receiver) => LootGainSubViewController.RegisterLootGainReceiver(this, receiver);

        public void UnregisterLootGainReceiver(LootGainReceiver receiver) => LootGainSubViewController.UnregisterLootGainReceiver(this, receiver);

        public void PlayFlyUpLootGainByChest(CoreGameView gameView, LootData.Chest chest, long? endQuantity, FlyupOptions options, System.Action doneCallback)
            => LootGainSubViewController.PlayFlyUpLootGainByChest(gameView, this, chest, endQuantity, options, doneCallback);

        public void PlayFlyUpLootGainBySpecType(CoreGameView gameView, SpecType specType, long quantity, long endQuantity, FlyupOptions options, System.Action doneCallback)
            => LootGainSubViewController.PlayFlyUpLootGainBySpecType(gameView, this, specType, quantity, endQuantity, options, doneCallback);

        /// <summary>
        /// PlayLootGain is a plain call, while PlayLootGainRoutine below takes the same arguments
        /// and returns an enumerator, whose steps run only while a caller iterates it as a
        /// coroutine or yields it.
        /// </summary>
        public void PlayLootGain(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool tryFlyup, FlyupOptions flyupOptions, System.Action doneCallback)
            => LootGainSubViewController.PlayLootGain(game, gameView, this, chests, postResourceManager, overlayOptions, tryFlyup, flyupOptions, doneCallback);

        public IEnumerator PlayLootGainRoutine(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, bool tryFlyup, FlyupOptions flyupOptions, System.Action doneCallback)
            => LootGainSubViewController.PlayLootGainRoutine(game, gameView, this, chests, postResourceManager, overlayOptions, tryFlyup, flyupOptions, doneCallback);

        public IEnumerator PlayLootGainOverlayThenFlyUp(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests, ResourceManager postResourceManager, LootGainOverlayOptions overlayOptions, FlyupOptions flyupOptions, System.Action overlayDoneCallback, System.Action doneCallback)
            => LootGainSubViewController.PlayLootGainOverlayThenFlyUp(game, gameView, this, chests, postResourceManager, overlayOptions, flyupOptions, overlayDoneCallback, doneCallback);

        /// <summary>
        /// Unlike the other overlay methods, it takes no postResourceManager and no fly-up options,
        /// only the bonus prefab and chests.
        /// </summary>
        public IEnumerator PlayLootGainOverlayWithBonusRewards(CoreGame game, CoreGameView gameView, SkyAssetPrefab bonusRewardPrefab, IEnumerable<LootData.Chest> chests, IEnumerable<LootData.Chest> bonusChests, LootGainOverlayOptions overlayOptions, System.Action doneCallback)
            => LootGainSubViewController.PlayLootGainOverlayWithBonusRewards(game, gameView, this, bonusRewardPrefab, chests, bonusChests, overlayOptions, doneCallback);
    }
}
