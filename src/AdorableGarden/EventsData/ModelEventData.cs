/*
 * Core model payloads for resources, perks, crops, tables, staff, units, player stats, battle pass
 * points and item drops. The typed pool getters assign every field of the classes they fill, so
 * reused objects keep no stale values. The unit events hold a Unit reference rather than an id.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class ModelEventResourceUpdatedData : EventData
    {
        public SpecType specType;
        public IdleNum prevValue;
        public IdleNum newValue;
        /// <summary>
        /// delta is passed in on its own rather than derived, so it only matches newValue minus
        /// prevValue when the sender keeps them in step, e.g. 200 to 260 with delta 60.
        /// </summary>
        public IdleNum delta;
        /// <summary>
        /// Stores the caller's array by reference.
        /// </summary>
        public object[] fromObjs;
        public AnalyticsSource src;
        public string secondaryContext;
    }

    public class ModelEventPerkStatusChangedData : EventData
    {
        public string perkId;
        public PerkStatus oldStatus;
        public PerkStatus newStatus;
    }

    public class ModelEventCropUnlockedData : EventData
    {
        public Room room;
        public string cropTemplateId;
        public PlacementSettings placementSettings;
    }

    public class ModelEventCropSlotUnlockedData : EventData
    {
        public Room room;
        public string cropTemplateId;
        public int slotIndex;
    }

    public class ModelEventCropLevelUpData : EventData
    {
        public string cropTemplateId;
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventTableUnlockedData : EventData
    {
        public int tableIndex;
        public DecorStatus oldStatus;
        public DecorStatus newStatus;
    }

    public class ModelEventStaffUnlockedData : EventData
    {
        public string newStaffUnitTemplateId;
    }

    public class ModelEventUnitMovedData : EventData
    {
        public Unit unit;
        public Vector2 to;
    }

    public class ModelEventUnitFaceDirectionData : EventData
    {
        public Unit unit;
        public bool isLeft;
    }

    public class ModelEventUnitStateChangedData : EventData
    {
        public Unit unit;
        public UnitState unitStateOld;
        public UnitState unitStateNew;
    }

    public class ModelEventUnitMoveStateChangedData : EventData
    {
        public Unit unit;
        public MoveState moveStateOld;
        public MoveState moveStateNew;
    }

    public class ModelEventUnitEnteredData : EventData
    {
        public Unit unit;
        public PlacementSettings placementSettings;
        public int updateFrame;
    }

    public class ModelEventUnitExitedData : EventData
    {
        public Unit unit;
    }

    public class ModelEventPlayerStatUpdatedData : EventData
    {
        public PlayerStat playerStat;
        /// <summary>
        /// Player stats use double, not IdleNum, for their old and new values.
        /// </summary>
        public double oldValue;
        public double newValue;
    }

    public class ModelEventBattlePassPointsUpdatedData : EventData
    {
        public int oldValue;
        public int newValue;
        /// <summary>
        /// src is a plain string here, unlike the AnalyticsSource used by resource updates.
        /// </summary>
        public string src;
    }

    public class ModelEventItemDroppedData : EventData
    {
        public string floorId;
        public PlacementSettings placementSettings;
        public long itemInstanceId;
    }

    public class ModelEventStaffCountChangedData : EventData
    {
        /// <summary>
        /// Only the floor id is sent; the new staff count is not part of the event.
        /// </summary>
        public string floorId;
    }
}
