using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// A live-event offer was bought: the season, the offer, what it cost and what it gave.
    /// </summary>
    public class ModelEventLiveEventPurchasedData : EventData
    {
        public LiveEventSeasonData seasonData;
        public string offerId;
        public LootData.Chest cost;
        public LootData.Chest[] rewards;
        public LootData.Chest[] bonusRewards;
        public bool isAutoShowLootGain;
    }

    /// <summary>
    /// The running event's token count changed (the season is read again from the live event manager).
    /// </summary>
    public class ModelEventLiveEventTokenUpdatedData : EventData
    {
    }

    /// <summary>
    /// The HUD live-event notification was clicked, for the season with this id.
    /// </summary>
    public class ViewEventLiveEventNotificationClickedData : EventData
    {
        public string liveEventSeasonId;
    }

    public partial class EventDataPool
    {
        public ModelEventLiveEventPurchasedData GetModelEventLiveEventPurchasedData(LiveEventSeasonData seasonData, string offerId, LootData.Chest cost, LootData.Chest[] rewards, LootData.Chest[] bonusRewards, bool isAutoShowLootGain)
        {
            var data = Get<ModelEventLiveEventPurchasedData>();
            data.seasonData = seasonData;
            data.offerId = offerId;
            data.cost = cost;
            data.rewards = rewards;
            data.bonusRewards = bonusRewards;
            data.isAutoShowLootGain = isAutoShowLootGain;
            return data;
        }

        public ViewEventLiveEventNotificationClickedData GetViewEventLiveEventNotificationClickedData(string liveEventSeasonId)
        {
            var data = Get<ViewEventLiveEventNotificationClickedData>();
            data.liveEventSeasonId = liveEventSeasonId;
            return data;
        }
    }
}
