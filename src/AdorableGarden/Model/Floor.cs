using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A floor of the garden (the lounge or a crop floor) and the units on it; lvl is -1 while
    /// locked. Unit changes on the floor are reported through ModelEvent.
    /// </summary>
    public class Floor
    {
        public string floorId;
        public int lvl = -1;
        public UnitsManager unitsManager = new UnitsManager();
        public ItemsManager itemsManager = new ItemsManager();
        public ItemBoxManager itemBoxManager = new ItemBoxManager();
        public System.Action<EventData> ModelEvent;

        public Floor(string floorId)
        {
            this.floorId = floorId;
        }

        /// <summary>
        /// Places a unit of this floor as the settings say and reports its arrival.
        /// </summary>
        public void UnitEnterFloor(int updateFrame, Unit unit, PlacementSettings placementSettings)
        {
            unit.pos = placementSettings.roomPos;
            unit.isFaceRight = placementSettings.isFaceRight;
            unit.ModelEvent = ModelEvent;
            ModelEvent?.Invoke(new ModelEventUnitEnteredData { unit = unit, placementSettings = placementSettings, updateFrame = updateFrame });
        }

        /// <summary>
        /// Takes a unit off this floor and reports that it left.
        /// </summary>
        public void UnitExitFloor(Unit unit)
        {
            if (unitsManager.Remove(unit.instanceId))
            {
                ModelEvent?.Invoke(new ModelEventUnitExitedData { unit = unit });
            }
        }
    }

    /// <summary>
    /// The garden's floors by id.
    /// </summary>
    public class FloorManager
    {
        public Dictionary<string, Floor> floors = new Dictionary<string, Floor>();

        public Floor GetFloor(string floorId)
        {
            Floor floor;
            return floorId != null && floors.TryGetValue(floorId, out floor) ? floor : null;
        }
    }
}
