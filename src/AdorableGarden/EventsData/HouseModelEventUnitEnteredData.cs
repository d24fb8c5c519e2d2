using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A unit entered a house room.
    /// </summary>
    public partial class HouseModelEventUnitEnteredData : EventData
    {
        public HouseType houseType;
        public Unit unit;
        public PlacementSettings placementSettings;
    }
}
