/*
 * Gives YardGame its yard operations as instance methods, each passing the game itself and its
 * arguments to the static YardGameExt helpers. They cover setup from the yard and meta save games,
 * unit move speed, heart level readiness, granting loot, paying costs, and decor slot unlocks,
 * upgrades and choices. They also cover prestige rewards and item boxes. No state lives here; all
 * reads and writes go through YardGameExt.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    public partial class YardGame
    {
        public void Initialize(YardSaveGame yardSaveGame, MetaSaveGame metaSaveGame) => YardGameExt.Initialize(this, yardSaveGame, metaSaveGame);
        public void PostInitialize(YardSaveGame yardSaveGame, MetaSaveGame metaSaveGame) => YardGameExt.PostInitialize(this, yardSaveGame, metaSaveGame);
        /// <summary>
        /// Overrides the base game's move speed, so calls made through a base-class reference also
        /// reach YardGameExt.
        /// </summary>
        public override float GetMoveSpeed(Unit unit) => YardGameExt.GetMoveSpeed(this, unit);
        public bool IsReadyToHeartLvlUp() => YardGameExt.IsReadyToHeartLvlUp(this);
        /// <summary>
        /// Callers that give no source report AnalyticsSource.NONE with a null secondary context.
        /// </summary>
        public void GrantLoot(LootChest reward, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => YardGameExt.GrantLoot(this, reward, src, secondaryContext);
        public void ConsumeCost(LootChest cost) => YardGameExt.ConsumeCost(this, cost);
        public bool IsHaveEnough(LootChest chest) => YardGameExt.IsHaveEnough(this, chest);
        public bool IsDecorSlotUnlocked(string decorSlotId) => YardGameExt.IsDecorSlotUnlocked(this, decorSlotId);
        public bool IsCanUpgradeDecorSlotTo(string decorSlotId, int newDecorSlotTier) => YardGameExt.IsCanUpgradeDecorSlotTo(this, decorSlotId, newDecorSlotTier);
        public void UnlockDecorSlot(string decorSlotId) => YardGameExt.UnlockDecorSlot(this, decorSlotId);
        public void UpgradeDecorSlot(string decorSlotId, int newTier) => YardGameExt.UpgradeDecorSlot(this, decorSlotId, newTier);
        public void SetDecor(string decorSlotId, string decorId) => YardGameExt.SetDecor(this, decorSlotId, decorId);
        public int GetNumUpgradesReady() => YardGameExt.GetNumUpgradesReady(this);
        public bool IsYardFullyUpgraded() => YardGameExt.IsYardFullyUpgraded(this);
        public bool IsYardAllDecorsChosen() => YardGameExt.IsYardAllDecorsChosen(this);
        public LootChest[] GetPrestigeRewards() => YardGameExt.GetPrestigeRewards(this);
        public IdleNum GetItemBoxValue(string itemBoxId) => YardGameExt.GetItemBoxValue(this, itemBoxId);
        /// <summary>
        /// Takes the box's total value as an IdleNum, the same type that GetItemBoxValue returns.
        /// </summary>
        public void UpdateItemBox(string itemBoxId, IdleNum totalItemValue) => YardGameExt.UpdateItemBox(this, itemBoxId, totalItemValue);
        public void ClaimItemBox(string itemBoxId) => YardGameExt.ClaimItemBox(this, itemBoxId);
    }
}
