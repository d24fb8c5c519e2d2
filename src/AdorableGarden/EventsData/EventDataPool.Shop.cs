using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventBattlePassTierRewardsClaimedData GetModelEventBattlePassTierRewardsClaimedData(int tierIndex, bool isPremium,
            List<LootResult> rewards)
        {
            ModelEventBattlePassTierRewardsClaimedData data = Get<ModelEventBattlePassTierRewardsClaimedData>();
            data.tierIndex = tierIndex;
            data.isPremium = isPremium;
            data.rewards = rewards;
            return data;
        }

        public ModelEventEndlessOfferChangedData GetModelEventEndlessOfferChangedData(string oldEventId, string newEventId)
        {
            ModelEventEndlessOfferChangedData data = Get<ModelEventEndlessOfferChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }

        public ModelEventEndlessOfferPurchasedData GetModelEventEndlessOfferPurchasedData(string eventId, int offerIndex,
            List<LootResult> claimed)
        {
            ModelEventEndlessOfferPurchasedData data = Get<ModelEventEndlessOfferPurchasedData>();
            data.eventId = eventId;
            data.offerIndex = offerIndex;
            data.claimed = claimed;
            return data;
        }

        public ModelEventLootBoxOpenedData GetModelEventLootBoxOpenedData(List<LootChest> keys, List<LootChest> rewards)
        {
            ModelEventLootBoxOpenedData data = Get<ModelEventLootBoxOpenedData>();
            data.keys = keys;
            data.rewards = rewards;
            return data;
        }
    }
}
