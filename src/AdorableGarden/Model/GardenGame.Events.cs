using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden's model events for floors, item boxes and quests.
    /// </summary>
    public partial class GardenGame
    {
        public Action<ModelEventFloorLvlUpData> ModelEventFloorLvlUp;
        public Action<ModelEventFloorPerkLvlUpData> ModelEventFloorPerkLvlUp;
        public Action<ModelEventFloorStaffChoicesChangedData> ModelEventFloorStaffChoicesChanged;
        public Action<ModelEventItemRemovedData> ModelEventItemRemoved;
        public Action<ModelEventItemBoxUpdatedData> ModelEventItemBoxUpdated;
        public Action<ModelEventItemBoxOverflowData> ModelEventItemBoxOverflow;
        public Action<ModelEventItemBoxMultiDropData> ModelEventItemBoxMultiDrop;
        public Action<ModelEventQuestNewData> ModelEventQuestNew;
        public Action<ModelEventQuestProgressUpdatedData> ModelEventQuestProgressUpdated;
    }
}
