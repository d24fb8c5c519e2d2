using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventFloorLvlUpData : EventData
    {
        public string floorId;
        public int oldLvl;
        public int newLvl;
        public LootChest[] rewards;
    }

    public class ModelEventFloorPerkLvlUpData : EventData
    {
        public string floorId;
        public SpecType perkSpecType;
        public int oldPerkLvl;
        public int newPerkLvl;
    }

    public class ModelEventFloorStaffChoicesChangedData : EventData
    {
        public string floorId;
        public LootChoice[] choices;
    }

    public class ModelEventItemRemovedData : EventData
    {
        public Item item;
    }

    public class ModelEventItemBoxOverflowData : EventData
    {
        public string floorId;
        public Vector2 fromWorldPos;
        public string itemBoxId;
        public long itemInstanceId;
    }

    public class ModelEventItemBoxMultiDropData : EventData
    {
        public string floorId;
        public string itemBoxId;
        public List<long> itemInstanceIds;
        public Vector3 fromWorldPos;
        public List<Vector2> toRoomPosList;
    }

    public class ModelEventQuestNewData : EventData
    {
    }

    public class ModelEventQuestProgressUpdatedData : EventData
    {
        public IdleNum oldProgress;
        public IdleNum newProgress;
    }

    public class ModelEventRaceJournalUpdatedData : EventData
    {
        public string eventId;
    }
}
