/*
 * Plain field holders for model events about units, decor slots, the current room, resources and
 * decor shards; the pool's factories fill them and handlers read them.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitEnteredData : EventData
    {
        public Unit unit;
        public Room room;
        public string placementId;
    }

    public class ModelEventUnitExitedData : EventData
    {
        public Unit unit;
        public Room room;
    }

    public class ModelEventUnitMovedData : EventData
    {
        public Unit unit;
        /// <summary>
        /// Vector2 values, copied into the object rather than shared with the caller.
        /// </summary>
        public Vector2 from;
        public Vector2 to;
    }

    public class ModelEventUnitStateChangedData : EventData
    {
        public Unit unit;
        public UnitState unitStateOld;
        public UnitState unitStateNew;
    }

    public class ModelEventDecorSlotChildUpdatedData : EventData
    {
        public DecorSlot decorSlot;
        public Unit childUnit;
    }

    public class ModelEventDecorSlotStateChangedData : EventData
    {
        /// <summary>
        /// Identified by id string, not by DecorSlot object, unlike
        /// ModelEventDecorSlotChildUpdatedData.
        /// </summary>
        public string decorSlotId;
        public DecorSlotState decorStateOld;
        public DecorSlotState decorStateNew;
    }

    public class ModelEventCurRoomUpdatedData : EventData
    {
        public string oldRoomId;
        public string newRoomId;
    }

    public class ModelEventResourceUpdatedData : EventData
    {
        public SpecType specType;
        public long oldValue;
        public long newValue;
        public TemplateObject[] from;
        /// <summary>
        /// The factory sets this true only when it was given a position. Read fromWorldPos only
        /// then, since otherwise it is (0, 0).
        /// </summary>
        public bool useFromWorldPos;
        public Vector2 fromWorldPos;
        public bool isCustomLootGainView;
        public string fromContext;
        /// <summary>
        /// Milliseconds since the Unix epoch, stamped by the factory from server time.
        /// </summary>
        public long createdAt;
    }

    public class ModelEventDecorShardUpdatedData : EventData
    {
        public string decorId;
        public int oldValue;
        public int newValue;
    }
}
