using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The cafe game's model: its rooms, decor slots and units, and the model events it raises when they change.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventUnitEnteredData> ModelEventUnitEntered;
        public Action<ModelEventUnitExitedData> ModelEventUnitExited;
        public Action<ModelEventUnitMovedData> ModelEventUnitMoved;
        public Action<ModelEventUnitStateChangedData> ModelEventUnitStateChanged;
        public Action<ModelEventDecorSlotChildUpdatedData> ModelEventDecorSlotChildUpdated;
        public Action<ModelEventDecorSlotStateChangedData> ModelEventDecorSlotStateChanged;
        public Action<ModelEventCurRoomUpdatedData> ModelEventCurRoomUpdated;

        public global::RandomUtil.Generator Random { get; private set; }
        public string CurRoomId { get; private set; }
        /// <summary>
        /// Seconds spent in the current room.
        /// </summary>
        public float atCurRoomSec;
        public Dictionary<string, SkyNum> partialPerkCache = new Dictionary<string, SkyNum>();

        List<Room> rooms = new List<Room>();
        public DecorSlotsManager decorSlotsManager = new DecorSlotsManager();
        public UnitsManager unitsManager;
        long nextInstanceId = 1;

        /// <summary>
        /// A fresh instance id for a unit or an item: the room views find both by it, so they never share one.
        /// </summary>
        public long NewInstanceId()
        {
            return nextInstanceId++;
        }

        /// <summary>
        /// Makes a room for every room template and a slot for every decor slot template; the cafe is shown first.
        /// </summary>
        public CoreGame(int seed)
        {
            Random = new global::RandomUtil.Generator(seed);
            unitsManager = new UnitsManager(this);
            itemsManager = new ItemsManager(this);
            foreach (RoomData roomData in RoomData.GetAll())
            {
                rooms.Add(new Room(this, roomData));
            }
            foreach (DecorSlotData slotData in DecorSlotData.GetAll())
            {
                decorSlotsManager.decorSlots[slotData.templateId] = new DecorSlot(this, slotData);
            }
            CurRoomId = CoreGameSettings.GetSettings().cafeRoomId;
        }

        public List<Room> GetRooms()
        {
            return rooms;
        }

        public void SetCurRoomId(string roomId)
        {
            if (CurRoomId != roomId)
            {
                string oldRoomId = CurRoomId;
                CurRoomId = roomId;
                atCurRoomSec = 0;
                ModelEventCurRoomUpdated?.Invoke(EventDataPool.instance.GetModelEventCurRoomUpdatedData(oldRoomId, roomId));
            }
        }

        public DecorSlot GetDecorSlot(string decorSlotId)
        {
            return decorSlotsManager.GetDecorSlotById(decorSlotId);
        }

        public DecorSlot GetDecorSlotByChildUnitId(long unitInstanceId)
        {
            foreach (DecorSlot slot in decorSlotsManager.decorSlots.Values)
            {
                if (slot.childUnit != null && slot.childUnit.instanceId == unitInstanceId)
                {
                    return slot;
                }
            }
            return null;
        }

        public Room GetRoomByTemplateId(string roomTemplateId)
        {
            return rooms.Find(room => room.templateId == roomTemplateId);
        }

        public Room GetRoomByUnit(Unit unit)
        {
            return unit == null ? null : rooms.Find(room => room.units.Contains(unit));
        }

        public Room GetRoomByUnitInstanceId(long unitInstanceId)
        {
            return GetRoomByUnit(GetUnitByInstanceId(unitInstanceId));
        }

        /// <summary>
        /// Where the placement is in its room's space; throws for a placement no room has.
        /// </summary>
        public UnityEngine.Vector2 GetPlacementPosInRoomSpaceById(string placementId)
        {
            foreach (RoomData roomData in RoomData.GetAll())
            {
                if (roomData.GetPlacementById(placementId) != null)
                {
                    return roomData.GetPlacementPosById(placementId);
                }
            }
            throw new InvalidOperationException("[CoreGame].GetPlacementPosInRoomSpaceById no placement " + placementId);
        }

        public Room GetRoomByDecorSlot(string decorSlotId)
        {
            return rooms.Find(room => room.decorSlotTemplateIds.Contains(decorSlotId));
        }

        /// <summary>
        /// A room counts as unlocked once the player unlocked it or one of its slots has a decor the player built.
        /// </summary>
        public bool IsRoomUnlocked(string roomTemplateId)
        {
            Room room = GetRoomByTemplateId(roomTemplateId);
            if (room == null)
            {
                return false;
            }
            if (room.isUnlocked)
            {
                return true;
            }
            foreach (string slotId in room.decorSlotTemplateIds)
            {
                DecorSlot slot = GetDecorSlot(slotId);
                if (slot != null && slot.CountNumPlayerDecorsUnlocked() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The perks of that kind that all the built decors and the skins owned (each's bonus at its level) give together
        /// (stars, tips per minute ...); with a dropType, only those for it. Totals are kept in partialPerkCache until what
        /// gives perks changes (a skin unlocked or upgraded clears it).
        /// </summary>
        public SkyNum CountPerkValue(SpecType specType, string dropType = null)
        {
            string key = specType + ":" + dropType;
            if (!partialPerkCache.TryGetValue(key, out SkyNum total))
            {
                total = SkyNum.Zero;
                foreach (DecorSlot slot in decorSlotsManager.decorSlots.Values)
                {
                    total += slot.CountPerkValue(specType, dropType);
                }
                foreach (Skin skin in skinsManager.GetSkins())
                {
                    LootData.Chest bonus = SkinData.GetSkinDataById(skin.skinId)?.GetBonus(skin.lvl);
                    if (bonus != null && bonus.specType == specType && (dropType == null || bonus.dropType == dropType))
                    {
                        total += bonus.dropCount;
                    }
                }
                partialPerkCache.Add(key, total);
            }
            return total;
        }

        public bool IsDecorUnlocked(string decorId)
        {
            DecorData decor = DecorData.GetDecorById(decorId);
            DecorSlot slot = decor == null ? null : GetDecorSlot(decor.decorSlotId);
            return slot != null && slot.unlockedDecorIds.Contains(decorId);
        }

        public Unit GetUnitByInstanceId(long instanceId)
        {
            unitsManager.units.TryGetValue(instanceId, out Unit unit);
            return unit;
        }

        public Unit GetUnitByTemplateId(string templateId)
        {
            return unitsManager.GetUnitByTemplateId(templateId);
        }

        public List<Unit> GetAllUnits()
        {
            return new List<Unit>(unitsManager.units.Values);
        }

        /// <summary>
        /// Units whose template brings a buff (staff, special guests, fairies ...).
        /// </summary>
        public List<Unit> GetAllUnitsWithBuff()
        {
            List<Unit> result = new List<Unit>();
            foreach (Unit unit in unitsManager.units.Values)
            {
                if (!string.IsNullOrEmpty(unit.buffId))
                {
                    result.Add(unit);
                }
            }
            return result;
        }

        public Unit CreateUnit(string templateId)
        {
            return unitsManager.Create(templateId);
        }

        /// <summary>
        /// The unit leaves its room and the game, and stops using any decor slot.
        /// </summary>
        public void RemoveUnit(Unit unit)
        {
            GetDecorSlotByChildUnitId(unit.instanceId)?.SetChildUnit(null);
            GetRoomByUnit(unit)?.UnitExitRoom(unit.instanceId);
            unitsManager.units.Remove(unit.instanceId);
        }
    }
}
