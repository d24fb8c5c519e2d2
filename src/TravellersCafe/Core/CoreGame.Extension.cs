/*
 * Promote-set, room, tip, loot, store, timer, ad, decor, login-reward, skin, pet, fairy, quest and
 * live-event operations sit on CoreGame as one-line forwarders. Each forwards to a static
 * CoreGameExtension method, passing this first and all other arguments unchanged. No state is kept
 * here, so results depend only on what CoreGameExtension reads and writes. The one member with its
 * own body, the array IsHaveEnough, is built on the single-chest overload.
 */
using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The game's loot, costs, requirements, store, skins, fairies, pets and decor rules, kept in
    /// CoreGameExtension.
    /// </summary>
    public partial class CoreGame
    {
        /// <summary>
        /// The promote-set start time and count each have a separate getter and setter. A caller
        /// that reads, changes and writes back uses two calls, with nothing here joining them.
        /// </summary>
        public int GetPromoteValue() => CoreGameExtension.GetPromoteValue(this);
        public long GetPromoteSetStartAt() => CoreGameExtension.GetPromoteSetStartAt(this);
        public void SetPromoteSetStartAt(long value) => CoreGameExtension.SetPromoteSetStartAt(this, value);
        public int GetPromoteSetTimes() => CoreGameExtension.GetPromoteSetTimes(this);
        public void SetPromoteSetTimes(int times) => CoreGameExtension.SetPromoteSetTimes(this, times);
        public int GetNumUnlockedRooms() => CoreGameExtension.GetNumUnlockedRooms(this);
        public List<string> GetUnlockedRoomIds() => CoreGameExtension.GetUnlockedRoomIds(this);
        public long GetTotalTips(SpecType specType) => CoreGameExtension.GetTotalTips(this, specType);
        public SkyNum GetAcornsPerSecByRecipeId(string recipeId) => CoreGameExtension.GetAcornsPerSecByRecipeId(this, recipeId);
        public LootData.Chest GetRecipeSellPrice(string recipeId) => CoreGameExtension.GetRecipeSellPrice(this, recipeId);
        public SkyNum GetAcornTipsPerMin() => CoreGameExtension.GetAcornTipsPerMin(this);
        public bool IsUnlockRequirementMet(LootData.Chest reqChest) => CoreGameExtension.IsUnlockRequirementMet(this, reqChest);
        public bool IsUnlockRequirementsMet(IEnumerable<LootData.Chest> reqChests) => CoreGameExtension.IsUnlockRequirementsMet(this, reqChests);
        /// <summary>
        /// Only loot is required; from, fromWorldPos, isCustomLootGainView and fromContext default
        /// to null, null, false and null and reach the extension as given.
        /// </summary>
        public void GrantLoot(LootData.Chest loot, TemplateObject[] from = null, Vector2? fromWorldPos = null, bool isCustomLootGainView = false, string fromContext = null) => CoreGameExtension.GrantLoot(this, loot, from, fromWorldPos, isCustomLootGainView, fromContext);
        public void ConsumeCost(LootData.Chest cost) => CoreGameExtension.ConsumeCost(this, cost);
        /// <summary>
        /// Both copy methods hand over a whole new manager, but only the resource copy carries a
        /// fromContext.
        /// </summary>
        public void CopyFromResourceManager(ResourceManager newResourceManager, string fromContext) => CoreGameExtension.CopyFromResourceManager(this, newResourceManager, fromContext);
        public void CopyFromGeneralStoreManager(GeneralStoreManager newGeneralStoreManager) => CoreGameExtension.CopyFromGeneralStoreManager(this, newGeneralStoreManager);
        public List<SkySpecialOfferSetBase> GetStoreOffers() => CoreGameExtension.GetStoreOffers(this);
        public List<SkySpecialOfferSetBase> GetStoreOffersByType(SkySpecialOfferType offerType) => CoreGameExtension.GetStoreOffersByType(this, offerType);
        /// <summary>
        /// This is its own extension call, not derived here from GetStoreOffersByType.
        /// </summary>
        public bool IsHaveStoreOffersByType(SkySpecialOfferType offerType) => CoreGameExtension.IsHaveStoreOffersByType(this, offerType);
        public bool IsStoreOfferFreeAndCanBePurchased(SkySpecialOffer offer) => CoreGameExtension.IsStoreOfferFreeAndCanBePurchased(this, offer);
        public DateTimeOffset GetQuestRefreshAt() => CoreGameExtension.GetQuestRefreshAt(this);
        public DateTimeOffset GetTipsFullAt(SpecType specType) => CoreGameExtension.GetTipsFullAt(this, specType);
        /// <summary>
        /// The ads-to-bake group is a refresh, a count, a consume and a maximum, each its own call.
        /// Nothing here orders them or checks the count before ConsumeAdToBake.
        /// </summary>
        public void RefreshNumWatchAdsToBake() => CoreGameExtension.RefreshNumWatchAdsToBake(this);
        public int GetNumWatchAdsToBake() => CoreGameExtension.GetNumWatchAdsToBake(this);
        public void ConsumeAdToBake() => CoreGameExtension.ConsumeAdToBake(this);
        public int GetMaxWatchAdsToBake() => CoreGameExtension.GetMaxWatchAdsToBake(this);
        public string GetCurDecorSetByRoomId(string roomId) => CoreGameExtension.GetCurDecorSetByRoomId(this, roomId);
        public bool IsDecorSetReadyToBeClaimed(string curDecorSetId) => CoreGameExtension.IsDecorSetReadyToBeClaimed(this, curDecorSetId);
        public DecorSetItem[] GetDecorSetItems(string decorSetId) => CoreGameExtension.GetDecorSetItems(this, decorSetId);
        /// <summary>
        /// The id returned here is the kind the timer and claim calls below take.
        /// SetClaimLoginReward also needs the claim index.
        /// </summary>
        public string GetLoginRewardId() => CoreGameExtension.GetLoginRewardId(this);
        public long GetLoginRewardSecTillNextClaim(string loginRewardId) => CoreGameExtension.GetLoginRewardSecTillNextClaim(this, loginRewardId);
        public void SetClaimLoginReward(string loginRewardId, int claimIndex) => CoreGameExtension.SetClaimLoginReward(this, loginRewardId, claimIndex);
        /// <summary>
        /// The array overload below hands this method to Array.TrueForAll, which stops at the first
        /// chest that is not had. An empty array counts as enough, and so does null, through the
        /// explicit check.
        /// </summary>
        public bool IsHaveEnough(LootData.Chest item) => CoreGameExtension.IsHaveEnough(this, item);
        /// <summary>
        /// True when every chest is had (none: nothing is needed).
        /// </summary>
        public bool IsHaveEnough(LootData.Chest[] items) => items == null || Array.TrueForAll(items, IsHaveEnough);
        /// <summary>
        /// Skins and fairies pair an IsCan check with the matching action, but no action calls its
        /// check here. A caller that wants the guard must call both, in that order.
        /// </summary>
        public bool IsCanUnlockSkin(string skinId) => CoreGameExtension.IsCanUnlockSkin(this, skinId);
        public bool IsCanUpgradeSkin(string skinId) => CoreGameExtension.IsCanUpgradeSkin(this, skinId);
        public void UnlockSkin(string skinId, string fromContext) => CoreGameExtension.UnlockSkin(this, skinId, fromContext);
        public void ConsumeCostAndUpgradeSkin(string skinId) => CoreGameExtension.ConsumeCostAndUpgradeSkin(this, skinId);
        public void EquipSkin(string staffId, string skinId) => CoreGameExtension.EquipSkin(this, staffId, skinId);
        /// <summary>
        /// delta is an int passed on unchanged, so a negative value reaches the extension as is;
        /// ModifyDecorShardCount works the same way.
        /// </summary>
        public void ModifySkinShardCount(string skinId, int delta) => CoreGameExtension.ModifySkinShardCount(this, skinId, delta);
        /// <summary>
        /// unlockedUntil is a long passed on unchanged, and this code does not fix its unit.
        /// </summary>
        public void UnlockPet(string petId, long unlockedUntil) => CoreGameExtension.UnlockPet(this, petId, unlockedUntil);
        public bool IsGrowItemUnlocked(string growItemId) => CoreGameExtension.IsGrowItemUnlocked(this, growItemId);
        public bool IsCraftItemUnlocked(string craftItemId) => CoreGameExtension.IsCraftItemUnlocked(this, craftItemId);
        public bool IsCanUnlockFairy(string fairyId) => CoreGameExtension.IsCanUnlockFairy(this, fairyId);
        public void UnlockFairy(string fairyId) => CoreGameExtension.UnlockFairy(this, fairyId);
        public bool IsCanUpgradeFairy(string fairyId) => CoreGameExtension.IsCanUpgradeFairy(this, fairyId);
        public void ConsumeCostAndUpgradeFairy(string fairyId) => CoreGameExtension.ConsumeCostAndUpgradeFairy(this, fairyId);
        public void CompleteQuest(QuestType questType) => CoreGameExtension.CompleteQuest(this, questType);
        public void ModifyDecorShardCount(string decorId, int delta) => CoreGameExtension.ModifyDecorShardCount(this, decorId, delta);
        /// <summary>
        /// Both flags reach CoreGameExtension unchanged, set per call by the caller.
        /// </summary>
        public bool IsCanUnlockDecor(string decorId, bool isCheckReq, bool isCheckCost) => CoreGameExtension.IsCanUnlockDecor(this, decorId, isCheckReq, isCheckCost);
        public void SetLiveEventSeasonData(LiveEventSeasonData liveEventSeasonData) => CoreGameExtension.SetLiveEventSeasonData(this, liveEventSeasonData);
    }
}
