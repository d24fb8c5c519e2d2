using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// What the store answered to a purchase: an error (null or empty on success), the server's
    /// resource and store state after it, and the rewards granted.
    /// </summary>
    public class GeneralStorePurchaseResult
    {
        public string error;
        public ResourceManager postResourceManager;
        public GeneralStoreManager postGeneralStoreManager;
        public LootData.Chest[] rewards;
    }

    /// <summary>
    /// A store purchase of the offer with this id finished (successfully or not: see result.error).
    /// </summary>
    public class ModelEventGeneralStorePurchaseDoneData : EventData
    {
        public string offerId;
        public GeneralStorePurchaseResult result;
    }

    /// <summary>
    /// The rewards of a battle pass tier were claimed, on the premium track or the free one.
    /// </summary>
    public class ModelEventBattlePassTierRewardsClaimedData : EventData
    {
        public int tierIndex;
        public bool isPremium;
    }

    /// <summary>
    /// The player has seen the store's offer set with this id.
    /// </summary>
    public class ViewEventSpecialOfferSeenData : EventData
    {
        public string offerSetId;
    }

    public partial class EventDataPool
    {
        public ModelEventGeneralStorePurchaseDoneData GetModelEventGeneralStorePurchaseDoneData(string offerId, GeneralStorePurchaseResult result)
        {
            var data = Get<ModelEventGeneralStorePurchaseDoneData>();
            data.offerId = offerId;
            data.result = result;
            return data;
        }

        public ModelEventBattlePassTierRewardsClaimedData GetModelEventBattlePassTierRewardsClaimedData(int tierIndex, bool isPremium)
        {
            var data = Get<ModelEventBattlePassTierRewardsClaimedData>();
            data.tierIndex = tierIndex;
            data.isPremium = isPremium;
            return data;
        }

        public ViewEventSpecialOfferSeenData GetViewEventSpecialOfferSeenData(string offerSetId)
        {
            var data = Get<ViewEventSpecialOfferSeenData>();
            data.offerSetId = offerSetId;
            return data;
        }
    }
}
