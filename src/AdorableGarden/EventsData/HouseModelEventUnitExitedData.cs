using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A unit left a house room.
    /// </summary>
    public partial class HouseModelEventUnitExitedData : EventData
    {
        public HouseType houseType;
        public Unit unit;
        public long houseUnitInstanceId;
    }
}
