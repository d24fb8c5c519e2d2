using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player state's join to the store, loot box, daily streak and skip-it pass rules.
    /// </summary>
    public partial class BaseGame
    {
        public Action<ModelEventSkyStoreUpdatedData> ModelEventSkyStoreUpdated;
        public Action<ModelEventSkyStorePurchasedData> ModelEventSkyStorePurchased;
        public Action<ModelEventOfferShownData> ModelEventOfferShown;

        /// <summary>
        /// Takes a newly built store catalogue and tells the views.
        /// </summary>
        public void UpdateStoreData(SkyStoreData skyStoreData)
        {
            storeManager.skyStoreData = skyStoreData;
            ModelEventSkyStoreUpdated?.Invoke(EventDataPool.instance.GetModelEventSkyStoreUpdatedData());
        }

        public virtual IdleNum GetPlayerOwnCount(LootChest chest) => BaseGameExt.GetPlayerOwnCount(this, chest);

        public virtual bool IsHaveEnough(LootChest chest) => BaseGameExt.IsHaveEnough(this, chest);

        public long GetNextDailyStoreResetAt() => GardenGameExt.GetNextDailyStoreResetAt(this);

        public long GetEndlessOfferEndAt() => EndlessOfferGardenAISubControllerExt.GetEndlessOfferEndAt(this);

        public int GetClaimsLeft() => SkipItPassGardenAISubControllerExt.GetClaimsLeft(this);

        public long GetNextClaimAt() => SkipItPassGardenAISubControllerExt.GetNextClaimAt(this);

        public bool IsBreakPending() => DailyStreakGardenAISubControllerExt.IsBreakPending(this);

        public LootChest GetRepairCost() => DailyStreakGardenAISubControllerExt.GetRepairCost(this);

        /// <summary>
        /// The item boxes of the scene that holds itemBoxId; a scene without item boxes has none.
        /// </summary>
        public virtual ItemBoxManager GetItemBoxManager(string itemBoxId) => null;

        /// <summary>
        /// How many items the box holds at most; a scene without item boxes holds none.
        /// </summary>
        public virtual int GetItemBoxCapacity(string itemBoxId) => 0;

        /// <summary>
        /// The index of the quest the player is on (the number of quests completed); -1 in a scene
        /// without quests. Read as a method or handed on as a delegate.
        /// </summary>
        public Func<int> GetQuestIndex => GetCurrentQuestIndex;

        protected virtual int GetCurrentQuestIndex() => -1;
    }
}
