/*
 * Hands out event data objects and takes them back for reuse. Each factory calls Get, which pops a
 * released object of that exact type from its free stack or makes a new one. The factory then
 * writes every field declared on that type, so values from the object's last use are overwritten.
 * Release pushes an object onto the stack for its runtime type, creating the stack on first use.
 * An object must not be read after it is released, since the next factory call of that type may
 * refill it.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// Makes event data, reusing data that no handler uses any more (one free list per data type).
    /// </summary>
    public partial class EventDataPool
    {
        /// <summary>
        /// The one pool the game shares; objects released here are handed back only by factories
        /// called on this same instance.
        /// </summary>
        public static readonly EventDataPool instance = new EventDataPool();

        /// <summary>
        /// Keyed by exact runtime type, so a released object is handed back only for that same
        /// type. Release creates the stacks and nothing removes them, so an empty stack may stay in
        /// the map.
        /// </summary>
        Dictionary<Type, Stack<EventData>> free = new Dictionary<Type, Stack<EventData>>();

        /// <summary>
        /// Reads the stack for typeof(T). Release files objects under GetType(), so every object in
        /// that stack is exactly a T and the cast cannot fail. With no stack yet, or an empty one,
        /// it falls back to new T(), which is why T needs a parameterless constructor.
        /// </summary>
        T Get<T>() where T : EventData, new()
        {
            if (free.TryGetValue(typeof(T), out Stack<EventData> stack) && stack.Count > 0)
            {
                return (T)stack.Pop();
            }
            return new T();
        }

        /// <summary>
        /// Takes ownership back: the caller and every handler must drop the object, because the
        /// next factory call for its type may return it filled with other values.
        /// </summary>
        public void Release(EventData eventData)
        {
            // Only Release creates stacks, so a type is pooled only after one of its objects has
            // been released.
            if (!free.TryGetValue(eventData.GetType(), out Stack<EventData> stack))
            {
                stack = new Stack<EventData>();
                free.Add(eventData.GetType(), stack);
            }
            // Contains scans the whole stack. It keeps an object released twice from being pushed
            // twice, which would let two later Get calls give the same object to two callers.
            if (!stack.Contains(eventData))
            {
                stack.Push(eventData);
            }
        }

        /// <summary>
        /// Every factory below follows this pattern: take an object from the pool, overwrite all
        /// its fields from the arguments, and return it unreleased.
        /// </summary>
        public ModelEventUnitEnteredData GetModelEventUnitEnteredData(Unit unit, Room room, string placementId)
        {
            var data = Get<ModelEventUnitEnteredData>();
            data.unit = unit;
            data.room = room;
            data.placementId = placementId;
            return data;
        }

        public ModelEventUnitExitedData GetModelEventUnitExitedData(Unit unit, Room room)
        {
            var data = Get<ModelEventUnitExitedData>();
            data.unit = unit;
            data.room = room;
            return data;
        }

        /// <summary>
        /// Vector2 is a struct, so from and to are copied into the object; later changes to the
        /// caller's vectors don't reach it.
        /// </summary>
        public ModelEventUnitMovedData GetModelEventUnitMovedData(Unit unit, Vector2 from, Vector2 to)
        {
            var data = Get<ModelEventUnitMovedData>();
            data.unit = unit;
            data.from = from;
            data.to = to;
            return data;
        }

        public ModelEventUnitStateChangedData GetModelEventUnitStateChangedData(Unit unit, UnitState unitStateOld, UnitState unitStateNew)
        {
            var data = Get<ModelEventUnitStateChangedData>();
            data.unit = unit;
            data.unitStateOld = unitStateOld;
            data.unitStateNew = unitStateNew;
            return data;
        }

        public ModelEventDecorSlotChildUpdatedData GetModelEventDecorSlotChildUpdatedData(DecorSlot decorSlot, Unit childUnit)
        {
            var data = Get<ModelEventDecorSlotChildUpdatedData>();
            data.decorSlot = decorSlot;
            data.childUnit = childUnit;
            return data;
        }

        /// <summary>
        /// Unlike the other decor slot events, this one carries the slot's id string, not the
        /// DecorSlot object.
        /// </summary>
        public ModelEventDecorSlotStateChangedData GetModelEventDecorSlotStateChangedData(string decorSlotId, DecorSlotState decorStateOld, DecorSlotState decorStateNew)
        {
            var data = Get<ModelEventDecorSlotStateChangedData>();
            data.decorSlotId = decorSlotId;
            data.decorStateOld = decorStateOld;
            data.decorStateNew = decorStateNew;
            return data;
        }

        public ModelEventTreasureHuntMapUpdatedData GetModelEventTreasureHuntMapUpdatedData(TreasureHuntMap map)
        {
            var data = Get<ModelEventTreasureHuntMapUpdatedData>();
            data.map = map;
            return data;
        }

        public ViewEventRoomScrollData GetViewEventRoomScrollData(RoomData.RoomDir dir)
        {
            var data = Get<ViewEventRoomScrollData>();
            data.dir = dir;
            return data;
        }

        public ModelEventCurRoomUpdatedData GetModelEventCurRoomUpdatedData(string oldRoomId, string newRoomId)
        {
            var data = Get<ModelEventCurRoomUpdatedData>();
            data.oldRoomId = oldRoomId;
            data.newRoomId = newRoomId;
            return data;
        }

        public ModelEventNewGuidedTaskData GetModelEventNewGuidedTaskData(GuidedTask guidedTask)
        {
            var data = Get<ModelEventNewGuidedTaskData>();
            data.guidedTask = guidedTask;
            return data;
        }

        public ModelEventGuidedTaskProgressData GetModelEventGuidedTaskProgressData(GuidedTask guidedTask, int oldProgress, int newProgress)
        {
            var data = Get<ModelEventGuidedTaskProgressData>();
            data.guidedTask = guidedTask;
            data.oldProgress = oldProgress;
            data.newProgress = newProgress;
            return data;
        }

        public ModelEventLoginRewardClaimedData GetModelEventLoginRewardClaimedData(string loginRewardId, int claimIndex, LootData.Chest reward)
        {
            var data = Get<ModelEventLoginRewardClaimedData>();
            data.loginRewardId = loginRewardId;
            data.claimIndex = claimIndex;
            data.reward = reward;
            return data;
        }

        public ModelEventQuestCompletedData GetModelEventQuestCompletedData(Quest quest)
        {
            var data = Get<ModelEventQuestCompletedData>();
            data.quest = quest;
            return data;
        }

        public ModelEventBattlePassPointsUpdatedData GetModelEventBattlePassPointsUpdatedData(int oldValue, int newValue)
        {
            var data = Get<ModelEventBattlePassPointsUpdatedData>();
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        public ModelEventNewQuestData GetModelEventNewQuestData(Quest quest)
        {
            var data = Get<ModelEventNewQuestData>();
            data.quest = quest;
            return data;
        }

        public ModelEventQuestProgressedData GetModelEventQuestProgressedData(Quest quest)
        {
            var data = Get<ModelEventQuestProgressedData>();
            data.quest = quest;
            return data;
        }

        public ModelEventSpecialUnitUsedData GetModelEventSpecialUnitUsedData(Unit unit)
        {
            var data = Get<ModelEventSpecialUnitUsedData>();
            data.unit = unit;
            return data;
        }

        public ModelEventBreadAddedData GetModelEventBreadAddedData(Bread bread)
        {
            var data = Get<ModelEventBreadAddedData>();
            data.bread = bread;
            return data;
        }

        public ModelEventBreadConsumedData GetModelEventBreadConsumedData(string breadId)
        {
            var data = Get<ModelEventBreadConsumedData>();
            data.breadId = breadId;
            return data;
        }

        public ModelEventDecorUnlockedData GetModelEventDecorUnlockedData(DecorSlot decorSlot, string unlockedDecorId)
        {
            var data = Get<ModelEventDecorUnlockedData>();
            data.decorSlot = decorSlot;
            data.unlockedDecorId = unlockedDecorId;
            return data;
        }

        public ModelEventLiveEventUpdatedData GetModelEventLiveEventUpdatedData(LiveEventSeasonData oldData, LiveEventSeasonData newData)
        {
            var data = Get<ModelEventLiveEventUpdatedData>();
            data.oldData = oldData;
            data.newData = newData;
            return data;
        }

        public ModelEventPlayStatsUpdatedData GetModelEventPlayStatsUpdatedData(PlayStats playStats, long delta)
        {
            var data = Get<ModelEventPlayStatsUpdatedData>();
            data.playStats = playStats;
            data.delta = delta;
            return data;
        }

        /// <summary>
        /// The only factory that does more than copy: it splits the optional position into a flag
        /// and a value, and it stamps the creation time.
        /// </summary>
        public ModelEventResourceUpdatedData GetModelEventResourceUpdatedData(SpecType specType, long oldValue, long newValue, TemplateObject[] from, Vector2? fromWorldPos, bool isCustomLootGainView, string fromContext)
        {
            var data = Get<ModelEventResourceUpdatedData>();
            data.specType = specType;
            data.oldValue = oldValue;
            data.newValue = newValue;
            data.from = from;
            // fromWorldPos alone can't tell a missing position from (0, 0), so the flag records
            // whether one was given.
            data.useFromWorldPos = fromWorldPos.HasValue;
            // With no position, fromWorldPos is set to Vector2.zero, so a reused object never
            // keeps an earlier event's position. For example, null gives useFromWorldPos false and
            // (0, 0).
            data.fromWorldPos = fromWorldPos ?? Vector2.zero;
            data.isCustomLootGainView = isCustomLootGainView;
            data.fromContext = fromContext;
            // Milliseconds since the Unix epoch, read from ServerTimeSubManager.serverTimeUtc when
            // the data is taken from the pool.
            data.createdAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds();
            return data;
        }

        public ModelEventDecorShardUpdatedData GetModelEventDecorShardUpdatedData(string decorId, int oldValue, int newValue)
        {
            var data = Get<ModelEventDecorShardUpdatedData>();
            data.decorId = decorId;
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }
    }
}
