/*
 * Recycles event payload objects so repeated events don't allocate new ones. Get<T> pops a
 * released object of exactly type T, or builds a new one when none is waiting. Each typed getter
 * then overwrites the fields of that object. Release pushes the object back onto a stack keyed by
 * its runtime type. An object must not be used after its release, because the next getter of that
 * type may hand it out again with new values.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Hands out event data filled for one event, reusing data that its handlers have released.
    /// </summary>
    public partial class EventDataPool
    {
        /// <summary>
        /// One shared pool. Objects released to this instance only come back through Get calls made
        /// on it.
        /// </summary>
        public static readonly EventDataPool instance = new EventDataPool();

        /// <summary>
        /// Maps each concrete payload type to its stack of released objects. A stack is made on the
        /// first release of its type and is never removed, so a drained type keeps an empty stack.
        /// </summary>
        private readonly Dictionary<Type, Stack<EventData>> released = new Dictionary<Type, Stack<EventData>>();

        /// <summary>
        /// Count &gt; 0 is checked because Stack.Pop throws on an empty stack. For a type never
        /// released, TryGetValue fails first and a new T is built. The cast holds because Release
        /// files each object under its runtime type, which equals typeof(T) here. Example: after
        /// two ModelEventCropLevelUpData releases, the next two Gets return them in reverse order
        /// and a third Get builds a new one.
        /// </summary>
        private T Get<T>() where T : EventData, new()
        {
            Stack<EventData> free;
            return released.TryGetValue(typeof(T), out free) && free.Count > 0 ? (T)free.Pop() : new T();
        }

        /// <summary>
        /// Keys by GetType, not the static type, so a payload released through an EventData
        /// reference lands in the stack its concrete Get&lt;T&gt; reads. A null argument throws at
        /// GetType. Nothing checks whether the object is already in the stack, so each object
        /// should be released once; a second push would let two later Gets return the same
        /// instance.
        /// </summary>
        public void Release(EventData eventData)
        {
            Stack<EventData> free;
            if (!released.TryGetValue(eventData.GetType(), out free))
            {
                released.Add(eventData.GetType(), free = new Stack<EventData>());
            }
            free.Push(eventData);
        }

        public ModelEventResourceUpdatedData GetModelEventResourceUpdatedData(SpecType specType, IdleNum prevValue, IdleNum newValue,
            IdleNum delta, object[] fromObjs, AnalyticsSource src, string secondaryContext)
        {
            ModelEventResourceUpdatedData data = Get<ModelEventResourceUpdatedData>();
            data.specType = specType;
            data.prevValue = prevValue;
            data.newValue = newValue;
            // delta is stored as given and not computed from prevValue and newValue, so the caller
            // must keep the three in step (e.g. 100 to 150 with delta 50).
            data.delta = delta;
            // fromObjs is the caller's array, held by reference.
            data.fromObjs = fromObjs;
            data.src = src;
            data.secondaryContext = secondaryContext;
            return data;
        }

        public ModelEventItemDroppedData GetModelEventItemDroppedData(string floorId, PlacementSettings placementSettings, long itemInstanceId)
        {
            ModelEventItemDroppedData data = Get<ModelEventItemDroppedData>();
            data.floorId = floorId;
            data.placementSettings = placementSettings;
            data.itemInstanceId = itemInstanceId;
            return data;
        }

        public ModelEventStaffCountChangedData GetModelEventStaffCountChangedData(string floorId)
        {
            ModelEventStaffCountChangedData data = Get<ModelEventStaffCountChangedData>();
            data.floorId = floorId;
            return data;
        }

        public ModelEventPerkStatusChangedData GetModelEventPerkStatusChangedData(string perkId, PerkStatus oldStatus, PerkStatus newStatus)
        {
            ModelEventPerkStatusChangedData data = Get<ModelEventPerkStatusChangedData>();
            data.perkId = perkId;
            data.oldStatus = oldStatus;
            data.newStatus = newStatus;
            return data;
        }

        public ModelEventCropUnlockedData GetModelEventCropUnlockedData(Room room, string cropTemplateId, PlacementSettings placementSettings)
        {
            ModelEventCropUnlockedData data = Get<ModelEventCropUnlockedData>();
            data.room = room;
            data.cropTemplateId = cropTemplateId;
            data.placementSettings = placementSettings;
            return data;
        }

        public ModelEventCropSlotUnlockedData GetModelEventCropSlotUnlockedData(Room room, string cropTemplateId, int slotIndex)
        {
            ModelEventCropSlotUnlockedData data = Get<ModelEventCropSlotUnlockedData>();
            data.room = room;
            data.cropTemplateId = cropTemplateId;
            data.slotIndex = slotIndex;
            return data;
        }

        public ModelEventCropLevelUpData GetModelEventCropLevelUpData(string cropTemplateId, int oldLvl, int newLvl)
        {
            ModelEventCropLevelUpData data = Get<ModelEventCropLevelUpData>();
            data.cropTemplateId = cropTemplateId;
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            return data;
        }

        /// <summary>
        /// It lacks the Data suffix the other getters use, but it still fills a
        /// ModelEventTableUnlockedData.
        /// </summary>
        public ModelEventTableUnlockedData GetModelEventTableUnlocked(int tableIndex, DecorStatus oldStatus, DecorStatus newStatus)
        {
            ModelEventTableUnlockedData data = Get<ModelEventTableUnlockedData>();
            data.tableIndex = tableIndex;
            data.oldStatus = oldStatus;
            data.newStatus = newStatus;
            return data;
        }

        public ModelEventStaffUnlockedData GetModelEventStaffUnlockedData(string newStaffUnitTemplateId)
        {
            ModelEventStaffUnlockedData data = Get<ModelEventStaffUnlockedData>();
            data.newStaffUnitTemplateId = newStaffUnitTemplateId;
            return data;
        }
    }
}
