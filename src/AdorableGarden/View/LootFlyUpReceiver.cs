/*
 * A MonoBehaviour target for flying loot of one spec type. Enable, disable, send-start and receive
 * notifications are all forwarded to LootFlyUpReceiverExt. The UnityEvents let scene objects react
 * when a swarm starts and when it lands.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A place flying loot of one spec type lands on; LootFlyUpReceiverExt holds its logic.
    /// </summary>
    public partial class LootFlyUpReceiver : MonoBehaviour
    {
        public SpecType specType;
        /// <summary>
        /// Read by the extension code; this class does nothing with it.
        /// </summary>
        public int priority;
        public bool receiveOnDisabled;
        public Transform location;
        public UnityEvent onLootSendStart = new UnityEvent();
        public UnityEvent onLootReceived = new UnityEvent();
        /// <summary>
        /// float.MinValue stands for "never received": any real time stamp compares later than it.
        /// </summary>
        public float LastReceiveTime { get; set; } = float.MinValue;

        /// <summary>
        /// The enable and disable lifecycle is forwarded, so the extension's bookkeeping follows
        /// the object's active state.
        /// </summary>
        void OnEnable() => LootFlyUpReceiverExt.OnEnable(this);
        void OnDisable() => LootFlyUpReceiverExt.OnDisable(this);
        public void OnLootSendStart(LootFlyUpSender sender, Transform parent) => LootFlyUpReceiverExt.OnLootSendStart(this, sender, parent);
        public void OnLootReceived(LootFlyUpSender sender, Transform parent) => LootFlyUpReceiverExt.OnLootReceived(this, sender, parent);
    }
}
