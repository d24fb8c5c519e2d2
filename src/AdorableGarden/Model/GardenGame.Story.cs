using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class GardenGame
    {
        public Action<ModelEventGearAddedData> ModelEventGearAdded;
        public Action<ModelEventEquipementRemovedData> ModelEventEquipementRemoved;
        public Action<ModelEventGearLvlUpData> ModelEventGearLvlUp;
        public Action<ModelEventNeighborUpdatedData> ModelEventNeighborUpdated;
        public Action<ModelEventNeighborsChoiceUpdatedData> ModelEventNeighborsChoiceUpdated;
    }
}
