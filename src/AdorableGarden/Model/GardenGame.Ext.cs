/*
 * Exposes the garden game's floors, crops, item boxes, perks, prestige, quests, races and
 * battle-pass timing as instance members. Each forwards to a static extension class with this game
 * as the first argument. Most go to GardenGameExt, and the two race chance helpers go to
 * RaceGardenAISubControllerExt. The overrides replace the cost, loot, ownership, race, journal and
 * item-box behaviour of CoreGame and BaseGame. Code holding a CoreGame or BaseGame reference to a
 * garden therefore reaches the garden rules. The forwarders add no checks, so argument rules and
 * failure cases are those of the static methods.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden game's join to GardenGameExt: floors, crops, item boxes, perks, prestige and quests.
    /// </summary>
    public partial class GardenGame
    {
        public void PostInitialize() => GardenGameExt.PostInitialize(this);
        /// <summary>
        /// These three overrides replace the CoreGameExt versions, so every cost check, spend and
        /// grant on a garden runs through GardenGameExt.
        /// </summary>
        public override bool IsHaveEnough(LootChest chest) => GardenGameExt.IsHaveEnough(this, chest);
        public override void ConsumeCost(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => GardenGameExt.ConsumeCost(this, chest, src, secondaryContext);
        public override void GrantLoot(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => GardenGameExt.GrantLoot(this, chest, src, secondaryContext);
        /// <summary>
        /// Takes the level as an argument instead of this game's gardenLvl and passes no game, so
        /// it can price any level.
        /// </summary>
        public IdleNum CalcDifficultyCostMul(int gardenLvl) => GardenGameExt.CalcDifficultyCostMul(gardenLvl);
        public int GetCurrentTotalCropsLevel() => GardenGameExt.GetCurrentTotalCropsLevel(this);
        public int GetCurrentMaxTotalCropsLevel() => GardenGameExt.GetCurrentMaxTotalCropsLevel(this);
        public float GetCropHarvestSec(string cropTemplateId) => GardenGameExt.GetCropHarvestSec(this, cropTemplateId);
        public IdleNum GetCropHarvestValue(string cropTemplateId) => GardenGameExt.GetCropHarvestValue(this, cropTemplateId);
        /// <summary>
        /// Overrides the owned-amount lookup so that a LootChest's kind is counted by the garden
        /// rules.
        /// </summary>
        public override IdleNum GetPlayerOwnCount(LootChest chest) => GardenGameExt.GetPlayerOwnCount(this, chest);
        /// <summary>
        /// Each race entry records the points together with the chapter, sub-chapter, floor index
        /// and floor level where they were earned.
        /// </summary>
        public override void AddNewRaceEntry(int pts, int mainChap, int subChap, int floorIndex, int floorLvl) => GardenGameExt.AddNewRaceEntry(this, pts, mainChap, subChap, floorIndex, floorLvl);
        /// <summary>
        /// The journal ids are unsigned 64-bit values, handed over together in one array.
        /// </summary>
        public override void RemoveJournalEntries(ulong[] uids) => GardenGameExt.RemoveJournalEntries(this, uids);
        public bool IsHaveFloorUnlocked() => GardenGameExt.IsHaveFloorUnlocked(this);
        /// <summary>
        /// checkCost lets the caller ask about the unlock with or without the price taken into
        /// account.
        /// </summary>
        public bool IsCanUnlockFloor(string floorId, bool checkCost) => GardenGameExt.IsCanUnlockFloor(this, floorId, checkCost);
        public void UnlockFloorOnly(string floorId) => GardenGameExt.UnlockFloorOnly(this, floorId);
        /// <summary>
        /// tgtNewLvl is the level to reach, not a number of levels to add.
        /// </summary>
        public void FloorLvlUpOnly(string floorId, int tgtNewLvl) => GardenGameExt.FloorLvlUpOnly(this, floorId, tgtNewLvl);
        public LootChest[] GetFloorStarUpReward(int newStarLvl) => GardenGameExt.GetFloorStarUpReward(this, newStarLvl);
        public void FloorLvlUpPerkOnly_Manual(string floorId, SpecType perkType, int tgtIndex) => GardenGameExt.FloorLvlUpPerkOnly_Manual(this, floorId, perkType, tgtIndex);
        public int CalcNumGardenersForFloor(string floorId) => GardenGameExt.CalcNumGardenersForFloor(this, floorId);
        public int CalcNumFloorsUnlocked() => GardenGameExt.CalcNumFloorsUnlocked(this);
        public void SetFloorStaffChoices(string floorId, LootChoice[] staffChoices) => GardenGameExt.SetFloorStaffChoices(this, floorId, staffChoices);
        public IdleNum GetFloorLvlUpCost(string floorId) => GardenGameExt.GetFloorLvlUpCost(this, floorId);
        /// <summary>
        /// This overload lets the caller give the starting level and the step, for example floorLvl
        /// 10 with lvlDelta 5; the other passes only the floor.
        /// </summary>
        public IdleNum GetFloorLvlUpCost(string floorId, int floorLvl, int lvlDelta) => GardenGameExt.GetFloorLvlUpCost(this, floorId, floorLvl, lvlDelta);
        public IdleNum GetPerkUpgradeCostWithDifficulty(string floorId, SpecType perkSpecType, int tgtLvl) => GardenGameExt.GetPerkUpgradeCostWithDifficulty(this, floorId, perkSpecType, tgtLvl);
        /// <summary>
        /// The params array arrives empty, not null, when the caller passes no custom variables.
        /// </summary>
        public void UpdateMetaPerk(string perkId, PerkStatus status, int lvl, params KeyValueGeneric[] customVars) => GardenGameExt.UpdateMetaPerk(this, perkId, status, lvl, customVars);
        public List<AutoUpgradeOption> GetManualPerkList() => GardenGameExt.GetManualPerkList(this);
        public Item GetItem(long itemInstanceId) => GardenGameExt.GetItem(this, itemInstanceId);
        /// <summary>
        /// Both the reward finally given and the reward first rolled are passed on, and a long
        /// comes back.
        /// </summary>
        public long DropItemBoxOverflow(string itemTemplateId, string floorId, Vector2 fromWorldPos, Vector2 toRoomPos, LootChest finalReward, LootChest originalReward) => GardenGameExt.DropItemBoxOverflow(this, itemTemplateId, floorId, fromWorldPos, toRoomPos, finalReward, originalReward);
        public override int GetItemBoxCapacity(string itemBoxId) => GardenGameExt.GetItemBoxCapacity(this, itemBoxId);
        public void UpdateItemBox(string floorId, string itemBoxId, int totalNumCoins, IdleNum totalItemValue, Vector2 fromWorldPos) => GardenGameExt.UpdateItemBox(this, floorId, itemBoxId, totalNumCoins, totalItemValue, fromWorldPos);
        public void ClaimItemBox(string floorId, string itemBoxId) => GardenGameExt.ClaimItemBox(this, floorId, itemBoxId);
        public LootChest GetPretigeRequirement() => GardenGameExt.GetPretigeRequirement(this);
        public LootChest GetPrestigeCost() => GardenGameExt.GetPrestigeCost(this);
        public LootChest[] GetPrestigeRewards() => GardenGameExt.GetPrestigeRewards(this);
        public int GetCurrentSubChapter() => GardenGameExt.GetCurrentSubChapter(this);
        public bool IsCanPrestige() => GardenGameExt.IsCanPrestige(this);
        public void SetNewQuest(Quest newQuest) => GardenGameExt.SetNewQuest(this, newQuest);
        public void UpdateQuestProgress(IdleNum newProgress) => GardenGameExt.UpdateQuestProgress(this, newProgress);
        public long GetNextDailyStoreResetAt() => GardenGameExt.GetNextDailyStoreResetAt(this);
        /// <summary>
        /// dropLvl defaults to 0 for callers that have no level to give.
        /// </summary>
        public IdleNum GetOutfitStats(SpecType specType, string dropType, int dropLvl = 0) => GardenGameExt.GetOutfitStats(this, specType, dropType, dropLvl);
        /// <summary>
        /// Both race chances are looked up per unit template rather than per unit instance.
        /// </summary>
        public IdleNum GetRaceInstantHarvestChance(UnitTemplate unitTemplate) => AI.RaceGardenAISubControllerExt.GetRaceInstantHarvestChance(this, unitTemplate);
        public IdleNum GetRacePerfectTipChance(UnitTemplate unitTemplate) => AI.RaceGardenAISubControllerExt.GetRacePerfectTipChance(this, unitTemplate);
        /// <summary>
        /// Unlike the other forwarders, this passes the game's gardenTemplateId and gardenLvl
        /// instead of the game. The cost therefore depends only on those two values and the floor.
        /// </summary>
        public IdleNum GetFloorUnlockCost(string floorId) => GardenGameExt.GetFloorUnlockCost(gardenTemplateId, floorId, gardenLvl);
        public long BattlePassGetSecTillTaskRefresh() => GardenGameExt.BattlePassGetSecTillTaskRefresh(this);
    }
}
