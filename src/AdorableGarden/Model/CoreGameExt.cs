/*
 * Static helpers that read and change a CoreGame: checking, spending and granting loot, pricing
 * and unlocking crops, crop slots and tables, updating perks, and counting guests and staff.
 * Changes go through the game's managers (resource, crop, table, perk and unit managers) and are
 * then announced through the game's ModelEvent delegates, with event data taken from the shared
 * EventDataPool; several of these events fire only when something actually changed. Prices scale
 * with garden level through DifficultyCostCurve. Loot types are grouped by SpecType ranges between
 * PRE_ and POST_ marker values, and unsupported types throw UnityException rather than being
 * ignored. A crop set must exist before its slots or level can change, which UnlockCrop provides.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    public static class CoreGameExt
    {
        /// <summary>
        /// A null chest counts as no cost and passes. Garden and meta resources compare the held
        /// amount with dropCount, a crop set only needs to exist whatever its level, crop boosts
        /// always pass, and any other type throws instead of returning false.
        /// </summary>
        public static bool IsHaveEnough(CoreGame game, Loot.LootChest chest)
        {
            if (chest == null)
            {
                return true;
            }

            // Both bounds are exclusive, so the marker values themselves match no range.
            if (chest.specType > Loot.SpecType.PRE_GARDEN_RESOURCES &&
                chest.specType < Loot.SpecType.POST_GARDEN_RESOURCES)
            {
                return game.gardenResourceManager.Get(chest.specType) >= chest.dropCount;
            }

            if (chest.specType > Loot.SpecType.PRE_META_RESOURCES &&
                chest.specType < Loot.SpecType.POST_META_RESOURCES)
            {
                return game.metaResourceManager.Get(chest.specType) >= chest.dropCount;
            }

            if (chest.specType == Loot.SpecType.CROP_SET)
            {
                // Has CropSet
                return game.cropManager.GetCropSetById(chest.dropType) != null;
            }

            if (chest.specType == Loot.SpecType.GDRANT_CROP_BOOST)
            {
                return true;
            }

            throw new UnityException($"[CoreGameExt].IsHaveEnough unsupportedType: {chest.specType}");
        }

        /// <summary>
        /// Spends a cost by passing the negated dropCount to ModifyResourceCount, the same path
        /// GrantLoot uses. Affordability is checked first and a shortfall throws, so nothing is
        /// deducted when short. Only garden and meta resources can be spent; a crop-set or
        /// crop-boost chest passes the check and then throws here.
        /// </summary>
        public static void ConsumeCost(CoreGame game, Loot.LootChest chest, Analytics.AnalyticsSource src = Analytics.AnalyticsSource.NONE, string secondaryContext = null)
        {
            if (chest == null)
            {
                return;
            }

            if (game.IsHaveEnough(chest) == false)
            {
                throw new UnityException($"[CoreGameExt].ConsumeCost insufficient resources: {chest}");
            }

            if (chest.specType > Loot.SpecType.PRE_GARDEN_RESOURCES &&
                chest.specType < Loot.SpecType.POST_GARDEN_RESOURCES)
            {
                game.ModifyResourceCount(chest.specType, IdleNum.zero - chest.dropCount, src, secondaryContext);
            }
            else if (chest.specType > Loot.SpecType.PRE_META_RESOURCES &&
                chest.specType < Loot.SpecType.POST_META_RESOURCES)
            {
                game.ModifyResourceCount(chest.specType, IdleNum.zero - chest.dropCount, src, secondaryContext);
            }
            else
            {
                throw new UnityException($"[CoreGameExt].ConsumeCost unsupported specType: {chest.specType}");
            }
        }

        /// <summary>
        /// Resource types add dropCount to the held amount. Perk types are refused: abstract perks
        /// throw, and AI perks are expected to go through PerksAISubController.
        /// </summary>
        public static void GrantLoot(CoreGame game, Loot.LootChest chest, Analytics.AnalyticsSource src = Analytics.AnalyticsSource.NONE, string secondaryContext = null)
        {
            if (chest == null)
            {
                return;
            }

            if (chest.specType > Loot.SpecType.PRE_GARDEN_RESOURCES &&
                chest.specType < Loot.SpecType.POST_GARDEN_RESOURCES)
            {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            }
            else if (chest.specType > Loot.SpecType.PRE_META_RESOURCES &&
                chest.specType < Loot.SpecType.POST_META_RESOURCES)
            {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            }
            else if (chest.specType > Loot.SpecType.PRE_ABSTRACT_PERKS &&
                chest.specType < Loot.SpecType.POST_ABSTRACT_PERKS)
            {
                throw new UnityException($"[CoreGameExt].GrantLoot Granting loot for abstract perk type is unsupported: {chest.specType}");
            }
            else if (chest.specType > Loot.SpecType.PRE_PERKS_AI &&
                chest.specType < Loot.SpecType.POST_PERKS_AI)
            {
                throw new UnityException("[CoreGameExt].GrantLoot Perks should use PerksAISubController");
            }
            else if (chest.specType == Loot.SpecType.CROP_SLOT)
            {
                // For slot loot, dropType holds the crop template id and dropLvl holds the slot
                // index, not a level.
                UnlockCropSlot(game, chest.dropType, (int)chest.dropLvl);
            }
            else if (chest.specType == Loot.SpecType.TABLE_SET)
            {
                // For table loot, dropLvl holds the table set index, and the table goes straight
                // to INSTALLED.
                UnlockTableSet(game, (int)chest.dropLvl, DecorStatus.INSTALLED);
            }
            else
            {
                throw new UnityException($"[CoreGameExt].GrantLoot unsupported specType: {chest.specType}");
            }
        }

        /// <summary>
        /// Multiplier applied to the crop and table prices in this class; it depends only on
        /// gardenLvl.
        /// </summary>
        public static IdleNum GetCostDifficultyMul(CoreGame game)
        {
            return GetCostDifficultyMulByGardenLvl(game.gardenLvl);
        }

        public static IdleNum GetCostDifficultyMulByGardenLvl(int gardenLvl)
        {
            return DifficultyCostCurve.GetMul(gardenLvl);
        }

        /// <summary>
        /// Writes the given status, level and custom vars onto a perk, creating it when absent.
        /// Shared and neighbor perk templates live in the meta perks manager; every other perk,
        /// including an id with no template, goes to the garden perks manager.
        /// </summary>
        public static void UpdatePerk(CoreGame game, string perkId, PerkStatus status, int lvl, KeyValueGeneric[] customVars)
        {
            // Defaults for a perk that did not exist yet, so the change check compares against
            // HIDDEN and level -1.
            PerkStatus oldPerkStatus = PerkStatus.HIDDEN;
            int oldPerkLvl = -1;

            PerkTemplate template = PerkTemplate.GetTemplateById(perkId);

            PerksManager manager = null;
            if (template != null)
            {
                if (template is SharedPerkTemplate ||
                    template is NeighborPerkTemplate)
                {
                    manager = game.metaPerksManager;
                }
            }

            manager ??= game.gardenPerksManager;

            Perk perk = manager.GetPerk(perkId);
            if (perk != null)
            {
                oldPerkStatus = perk.status;
                oldPerkLvl = perk.lvl;
            }
            else
            {
                perk = manager.GetOrAddPerk(perkId);
            }

            perk.status = status;
            perk.lvl = lvl;

            bool varsChanged = false;
            // Every var is written; varsChanged only records whether any key was missing, had a
            // different value, or the perk had no var table yet.
            if (customVars != null)
            {
                foreach (KeyValueGeneric kv in customVars)
                {
                    if (perk.customVars == null ||
                        perk.customVars.ContainsKey(kv.key) == false ||
                        perk.customVars[kv.key] != kv.value)
                    {
                        varsChanged = true;
                    }

                    perk.SetVar(kv.key, kv.value);
                }
            }

            // The change event fires at most once per call, only when status, level or any custom
            // var differs; re-sending identical status, level and vars raises nothing.
            if (oldPerkStatus != status ||
                varsChanged ||
                oldPerkLvl != lvl)
            {
                game.ModelEventPerkStatusChanged?.Invoke(
                    EventsData.EventDataPool.instance.GetModelEventPerkStatusChangedData(perkId, oldPerkStatus, status));
            }
        }

        /// <summary>
        /// Cost is ignored: the only condition is that the crop is not already unlocked.
        /// </summary>
        public static bool IsCanUnlockCropNoCostCheck(CoreGame game, string cropTemplateId)
        {
            if (IsCropUnlocked(game, cropTemplateId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A crop set can exist at level 0; only level 1 and above counts as unlocked.
        /// </summary>
        public static bool IsCropUnlocked(CoreGame game, string cropTemplateId)
        {
            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet == null)
                return false;

            return cropSet.lvl > 0;
        }

        /// <summary>
        /// Gold price to unlock, from the room's crop definition: costCoeff times the difficulty
        /// multiplier times 1.67, then rounded and truncated by the IdleNum helpers; costCoeff 100
        /// at multiplier 1 gives 167 before rounding. Returns null when the room template or crop
        /// definition is missing.
        /// </summary>
        public static Loot.LootChest GetCropUnlockCost(CoreGame game, string cropTemplateId)
        {
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                return null;

            CropSetDef cropSetDef = roomTemplate.GetCropSetDefByTemplateId(cropTemplateId);
            if (cropSetDef == null)
                return null;

            return Loot.LootChest.ChestGold(
                (cropSetDef.costCoeff * GetCostDifficultyMul(game) * 1.67).RoundToIntAnd25Below1K().Truncated(3));
        }

        /// <summary>
        /// Gold price for the next level: costCoeff * costPowBase^(lvl - 1) * difficulty
        /// multiplier. With costCoeff 10, costPowBase 2, level 3 and multiplier 1 that is 10 * 4 =
        /// 40 before rounding. Returns null when the template, definition or crop set is missing.
        /// </summary>
        public static Loot.LootChest GetCropLvlUpCost(CoreGame game, string cropTemplateId)
        {
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                return null;

            CropSetDef cropSetDef = roomTemplate.GetCropSetDefByTemplateId(cropTemplateId);
            if (cropSetDef == null)
                return null;

            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet == null)
                return null;

            IdleNum price = cropSetDef.costCoeff * IdleNumUtil.Pow(cropSetDef.costPowBase, cropSet.lvl - 1) *
                            GetCostDifficultyMul(game);

            return Loot.LootChest.ChestGold(
                    price.RoundBelow1K()
                        .Truncated(3)
                );
        }

        public static IdleNum GetCropBaseValueByLvl(CoreGame game, string cropTemplateId, int lvl)
        {
            throw new UnityException("CoreGameExt is Obselete");
        }

        public static IdleNum GetCropHarvestValue(CoreGame game, string cropTemplateId)
        {
            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            IdleNum baseValue = GetCropBaseValueByLvl(game, cropTemplateId, cropSet.lvl);
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            int cropStars = roomTemplate.GetCropStarsbyLvl(cropSet.lvl);
            CropStarDef starDef = roomTemplate.GetCropStarDefByStars(cropStars);
            IdleNum value = baseValue * starDef.totalValueMul * cropSet.valueMul.GetValue();
            return value.RoundBelow1K();
        }

        /// <summary>
        /// Harvest time grows with the crop's position in the room template: (index + 1) * 5
        /// seconds scaled by harvestSpdMul, so index 2 at multiplier 1 takes 15 seconds. A negative
        /// index is clamped to 0 and counts as the first crop.
        /// </summary>
        public static TimeSpan GetCropHarvestTime(CoreGame game, string cropTemplateId)
        {
            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            return TimeSpan.FromSeconds(
                (Mathf.Max(0, roomTemplate.GetCropSetDefIndexByTemplateId(cropTemplateId)) + 1) *
                5 * (float)cropSet.harvestSpdMul.GetValue());
        }

        /// <summary>
        /// Unlocks a crop that is missing or still at level 0, throwing when the room template or
        /// crop definition is missing or the set is already above level 0.
        /// </summary>
        public static void UnlockCrop(CoreGame game, string cropTemplateId, PlacementSettings placementSettings)
        {
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                throw new UnityException($"[RoomExt].UnlockCrop failed to find roomTemplate: {game.room.templateId}");

            CropSetDef cropSetDef = roomTemplate.GetCropSetDefByTemplateId(cropTemplateId);
            if (cropSetDef == null)
                throw new UnityException($"[RoomExt].UnlockCrop failed to find crop: {cropTemplateId}");

            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet != null &&
                cropSet.lvl > 0)
            {
                throw new UnityException($"[RoomExt].UnlockCrop crop already unlocked: {cropTemplateId}");
            }

            // The new slot takes the next list index and starts VISIBLE, not INSTALLED; its state
            // events are routed to the game's handler.
            cropSet = game.cropManager.AddOrGetCropSet(cropTemplateId);
            var cropSlot = new CropSlot
            {
                cropTemplateId = cropTemplateId,
                slotIndex = cropSet.slots.Count,
                status = DecorStatus.VISIBLE
            };
            cropSlot.ModelEventCropSlotStateChanged += game.OnModelEventCropSlotStateChanged;
            cropSet.slots.Add(cropSlot);

            // Lifts the set to level 1 through CropLevelUp, so the level-up event fires before the
            // unlock event below.
            if (cropSet.lvl <= 0)
                CropLevelUp(game, cropTemplateId);

            game.ModelEventCropUnlocked?.Invoke(
                EventsData.EventDataPool.instance.GetModelEventCropUnlockedData(game.room, cropTemplateId,
                    placementSettings));
        }

        /// <summary>
        /// Installs one slot of an existing crop set; the index must lie in 0 to the room's max
        /// slots minus one.
        /// </summary>
        public static void UnlockCropSlot(CoreGame game, string cropTemplateId, int cropSlotIndex)
        {
            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet == null)
                throw new UnityException(
                    $"[CoreGameExt].UnlockCropSlot cannot unlock a cropSlot until the crop has been unlocked: {cropTemplateId}");


            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            roomTemplate.GetCropSetDefByTemplateId(cropTemplateId);

            int cropMaxSlots = roomTemplate.GetCropMaxSlots();

            if (cropSlotIndex < 0 || cropSlotIndex >= cropMaxSlots)
                throw new UnityException(
                    $"[CoreGameExt].UnlockCropSlot expected between 0 and < {cropMaxSlots} got: {cropSlotIndex}");

            // Fills any gap with default slots so each slotIndex equals its list position; with 1
            // slot and index 3, slots 1, 2 and 3 are added and only slot 3 is installed.
            while (cropSet.slots.Count <= cropSlotIndex)
            {
                var cropSlot = new CropSlot
                {
                    cropTemplateId = cropTemplateId,
                    slotIndex = cropSet.slots.Count
                };
                cropSlot.ModelEventCropSlotStateChanged += game.OnModelEventCropSlotStateChanged;
                cropSet.slots.Add(cropSlot);
            }

            DecorStatus oldStatus = cropSet.slots[cropSlotIndex].status;
            cropSet.slots[cropSlotIndex].status = DecorStatus.INSTALLED;
            // The event fires only on a change, so unlocking an already installed slot just pads
            // the list and stays silent.
            if (oldStatus != cropSet.slots[cropSlotIndex].status)
            {
                game.ModelEventCropSlotUnlocked?.Invoke(
                    EventsData.EventDataPool.instance.GetModelEventCropSlotUnlockedData(game.room, cropTemplateId,
                        cropSlotIndex));
            }
        }

        /// <summary>
        /// Raises the level by exactly one and throws at the room's max level, so callers must
        /// respect the cap.
        /// </summary>
        public static void CropLevelUp(CoreGame game, string cropTemplateId)
        {
            CropSet cropSet = game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet == null)
                throw new UnityException(
                    $"[CoreGameExt].CropLevelUp Cannot level up crop that hasn't been unlocked: {cropTemplateId}");

            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                throw new UnityException(
                    $"[CoreGameExt].CropLevelUp Cannot find room template: {game.room.templateId}");


            int cropMaxLvl = roomTemplate.GetCropMaxLvl();
            if (cropSet.lvl >= cropMaxLvl)
            {
                throw new UnityException(
                    $"[CoreGameExt].CropLevelUp Crop lvl {cropSet.lvl} is already max {cropMaxLvl} for {cropTemplateId}");
            }

            int oldLvl = cropSet.lvl;
            cropSet.lvl++;

            game.ModelEventCropLevelUp?.Invoke(
                EventsData.EventDataPool.instance.GetModelEventCropLevelUpData(cropTemplateId, oldLvl, cropSet.lvl));
        }

        public static Loot.LootChest[] GetCropLevelUpLootDisplay(CoreGame game, string cropTemplateId, int prevLvl,
            int newLvl)
        {
            return null;
        }

        /// <summary>
        /// Starts from the table definition's unlockCost and scales its count by the difficulty
        /// multiplier; null means no room template, definition or cost.
        /// </summary>
        public static Loot.LootChest GetTableUnlockCost(CoreGame game, int tableSetIndex)
        {
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                return null;

            TableSetDef tableSetDef = roomTemplate.GetTableSetDefByIndex(tableSetIndex);
            if (tableSetDef == null)
                return null;

            if (tableSetDef.unlockCost == null)
                return null;

            var retChest = new Loot.LootChest(tableSetDef.unlockCost);
            retChest.dropCount *= GetCostDifficultyMul(game);
            // Below 1000 the scaled count is floored to a whole number, so 100 * 1.587 = 158.7
            // becomes 158; larger counts keep the scaled value.
            if (retChest.dropCount < 1000)
            {
                // Round to a real integer.
                long floor = retChest.dropCount.Standard().FloorToLong();
                retChest.dropCount = new IdleNum((double)floor);
            }

            return retChest;
        }

        /// <summary>
        /// Raises a table's status toward newStatus, adding the table when absent; throws when the
        /// index has no definition or the table is already INSTALLED.
        /// </summary>
        public static void UnlockTableSet(CoreGame game, int tableSetIndex, DecorStatus newStatus)
        {
            RoomTemplate roomTemplate = RoomTemplate.GetRoomTemplateById(game.room.templateId);
            if (roomTemplate == null)
                throw new UnityException(
                    $"[RoomExt].UnlockTableSet failed to find roomTemplate: {game.room.templateId}");

            TableSetDef tableSetDef = roomTemplate.GetTableSetDefByIndex(tableSetIndex);
            if (tableSetDef == null)
                throw new UnityException(
                    $"[RoomExt].UnlockTableSet tableSetIndex: {tableSetIndex} out of range");

            Table oldTableSet = game.tableManager.GetTableByIndex(tableSetIndex);
            if (oldTableSet != null &&
                oldTableSet.status == DecorStatus.INSTALLED)
            {
                throw new UnityException(
                    $"[RoomExt].UnlockTableSet index: {tableSetIndex} is already unlocked!");
            }

            if (oldTableSet == null)
            {
                game.tableManager.AddTable(tableSetIndex);
                oldTableSet = game.tableManager.GetTableByIndex(tableSetIndex);
            }

            DecorStatus oldStatus = oldTableSet.status;
            // Relies on DecorStatus ordering: a table already at or beyond newStatus is left as is
            // with no event, so status never goes down here.
            if (oldTableSet.status >= newStatus)
            {
                return;
            }

            // Reached only when the table's current status is below newStatus.
            if (newStatus == DecorStatus.HIDDEN)
            {
                throw new UnityException($"[RoomExt].UnlockTableSet invalid status: {newStatus}");
            }

            oldTableSet.status = newStatus;

            game.ModelEventTableUnlocked?.Invoke(
                EventsData.EventDataPool.instance.GetModelEventTableUnlocked(tableSetIndex, oldStatus, newStatus));
        }

        /// <summary>
        /// XP needed to pass a level: 3 at level 1 or below, 4 at level 2, then 5 plus one per ten
        /// levels of (curLvl - 1) by integer division, so level 3 needs 5, level 11 needs 6 and
        /// level 25 needs 7.
        /// </summary>
        public static IdleNum GetXpToNextLvl(CoreGame game, int curLvl)
        {
            if (curLvl <= 1)
            {
                return new IdleNum(3);
            }

            if (curLvl <= 2)
            {
                return new IdleNum(4);
            }

            return new IdleNum(Mathf.Max((curLvl - 1) / 10, 0) + 5);
        }

        /// <summary>
        /// Counts units whose template is a bear guest template, across every floor for a
        /// GardenGame and from the game's own units manager otherwise.
        /// </summary>
        public static int CountGuests(CoreGame game)
        {
            int ret = 0;
            // The garden keeps its units on its floors.
            IEnumerable<KeyValuePair<long, Unit>> units = game is GardenGame garden ? garden.floorManager.floors.Values.SelectMany(floor => floor.unitsManager.units) : game.unitsManager.units;
            foreach (KeyValuePair<long, Unit> u in units)
            {
                UnitTemplate tmpl = UnitTemplate.GetUnitById(u.Value.templateId);
                if (tmpl is BearGuestUnitTemplate)
                {
                    ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds the staff unit and fires the unlock event only when none with that template exists,
        /// so repeated calls do not duplicate staff.
        /// </summary>
        public static void SpawnStaffUnique(CoreGame game, string staffUnitTemplateId)
        {
            if (game.unitsManager.GetStaffIndex(staffUnitTemplateId) < 0)
            {
                game.unitsManager.GetOrAddStaff(staffUnitTemplateId);

                game.ModelEventStaffUnlocked?.Invoke(
                    EventsData.EventDataPool.instance.GetModelEventStaffUnlockedData(staffUnitTemplateId)
                );
            }
        }
    }
}
