using System;
using System.Collections.Generic;
using LootData;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One room of the cafe (cafe, bakery, camp, sanctuary) and the units in it.
    /// </summary>
    public partial class Room
    {
        public string templateId;
        public List<string> decorSlotTemplateIds = new List<string>();
        public List<Unit> units = new List<Unit>();

        CoreGame game;
        /// <summary>
        /// The game the room belongs to.
        /// </summary>
        public Func<CoreGame> GetCoreGame;

        public Room(CoreGame game, RoomData roomData)
        {
            GetCoreGame = () => game;
            this.game = game;
            templateId = roomData.templateId;
            decorSlotTemplateIds.AddRange(roomData.decorSlotTemplateIds);
        }

        public List<Unit> GetAllUnits()
        {
            return units;
        }

        /// <summary>
        /// placementId names the point the unit appears at (a door when it comes from another room), or null.
        /// </summary>
        public void UnitEnterRoom(Unit unit, string placementId = null)
        {
            if (units.Contains(unit))
            {
                return;
            }
            units.Add(unit);
            unit.roomTemplateId = templateId;
            if (placementId != null)
            {
                unit.pos = RoomData.GetRoomByTemplateId(templateId).GetPlacementPosById(placementId);
            }
            game.ModelEventUnitEntered?.Invoke(EventDataPool.instance.GetModelEventUnitEnteredData(unit, this, placementId));
        }

        public void UnitExitRoom(long unitInstanceId)
        {
            Unit unit = units.Find(u => u.instanceId == unitInstanceId);
            if (unit == null)
            {
                return;
            }
            units.Remove(unit);
            game.ModelEventUnitExited?.Invoke(EventDataPool.instance.GetModelEventUnitExitedData(unit, this));
        }

        /// <summary>
        /// Builds the decor in the room's slot and tells the game (unlocked, and the slot's decor updated for its view).
        /// </summary>
        public void UnlockDecor(string decorSlotId, string decorId)
        {
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            decorSlot.UnlockDecor(decorId);
            game.ModelEventDecorUnlocked?.Invoke(EventDataPool.instance.GetModelEventDecorUnlockedData(decorSlot, decorId));
            game.ModelEventDecorUpdated?.Invoke(EventDataPool.instance.GetModelEventDecorUpdatedData(decorSlot, this));
        }

        /// <summary>
        /// Drops an item of the template at pos in this room, giving reward when picked up; payer is the unit that
        /// dropped it (null for none), which the item does not keep.
        /// </summary>
        public Item CreateItem(ItemData itemData, Unit payer, Vector2 pos, Chest reward, string groupId = null, Item.ItemProperty prop = Item.ItemProperty.None)
        {
            Item item = game.itemsManager.Add(new Item
            {
                templateId = itemData.templateId, roomTemplateId = templateId, pos = pos, reward = reward, groupId = groupId, prop = prop
            });
            game.ModelEventItemDropped?.Invoke(EventDataPool.instance.GetModelEventItemDroppedData(item, this, payer));
            return item;
        }
    }
}
