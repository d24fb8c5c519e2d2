using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The cafe's decor slots by template id, and the shards the player holds toward each decor's upgrade.
    /// </summary>
    public class DecorSlotsManager
    {
        public Dictionary<string, DecorSlot> decorSlots = new Dictionary<string, DecorSlot>();
        public Dictionary<string, int> decorShards = new Dictionary<string, int>();

        public DecorSlot GetDecorSlotById(string decorSlotId)
        {
            if (decorSlotId == null)
            {
                return null;
            }
            decorSlots.TryGetValue(decorSlotId, out DecorSlot slot);
            return slot;
        }

        public int GetDecorShardCount(string decorId)
        {
            decorShards.TryGetValue(decorId, out int count);
            return count;
        }

        /// <summary>
        /// Adds delta shards of the decor (takes them when negative; never below 0).
        /// </summary>
        public void ModifyDecorShardCount(string decorId, int delta)
        {
            decorShards[decorId] = System.Math.Max(0, GetDecorShardCount(decorId) + delta);
        }
    }
}
