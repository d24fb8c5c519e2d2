/*
 * Payloads for the battle pass, endless offers and loot box opening. The three battle pass task
 * events each carry only the task object in its current state.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventBattlePassTaskAddedData : EventData
    {
        public BPTask curTask;
    }

    public class ModelEventBattlePassTaskProgressedData : EventData
    {
        public BPTask curTask;
    }

    public class ModelEventBattlePassTaskCompletedData : EventData
    {
        public BPTask curTask;
    }

    public class ModelEventBattlePassTierRewardsClaimedData : EventData
    {
        public int tierIndex;
        public bool isPremium;
        /// <summary>
        /// rewards, claimed and the loot box lists are references shared with the sender, not
        /// copies.
        /// </summary>
        public List<LootResult> rewards;
    }

    public class ModelEventEndlessOfferChangedData : EventData
    {
        public string oldEventId;
        public string newEventId;
    }

    public class ModelEventEndlessOfferPurchasedData : EventData
    {
        public string eventId;
        /// <summary>
        /// offerIndex picks an offer within the endless offer named by eventId.
        /// </summary>
        public int offerIndex;
        public List<LootResult> claimed;
    }

    public class ModelEventLootBoxOpenedData : EventData
    {
        public List<LootChest> keys;
        public List<LootChest> rewards;
    }
}
