using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A counter that fly-up icons of its spec type land on; it counts what has landed.
    /// </summary>
    public partial class LootGainReceiver : MonoBehaviour
    {
        public SpecType specType;

        public long receivedQuantity { get; private set; }

        public void Receive(long quantity)
        {
            receivedQuantity += quantity;
            onLootReceived.Invoke();
        }
    }
}
