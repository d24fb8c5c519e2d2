using UnityEngine.Events;

namespace Miraren.TravellersCafe.View
{
    public partial class LootGainReceiver
    {
        /// <summary>
        /// Raised each time icons land on the counter (a special guest's overlay waits for it before shaking).
        /// </summary>
        public UnityEvent onLootReceived = new UnityEvent();
    }
}
