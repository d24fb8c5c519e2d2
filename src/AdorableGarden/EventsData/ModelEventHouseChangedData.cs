using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A house was replaced or reset.
    /// </summary>
    public partial class ModelEventHouseChangedData : EventData
    {
        public HouseType houseType;
        public string newHouseId;
    }
}
