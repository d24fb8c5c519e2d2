using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A floor of the garden (the lounge or a crop floor) and the units on it; lvl is -1 while
    /// locked. Unit changes on the floor are reported through ModelEvent.
    /// </summary>
    public partial class Floor
    {
        public string floorId;
        public int lvl = -1;
        public UnitsManager unitsManager = new UnitsManager();
        public ItemsManager itemsManager = new ItemsManager();
        public ItemBoxManager itemBoxManager = new ItemBoxManager();
        public System.Action<EventData> ModelEvent;
        /// <summary>
        /// The floor's gardener, how many of it work here, and the gardeners offered to choose from.
        /// </summary>
        public string staffId;
        public int staffCount;
        public LootChoice[] staffChoice;
        /// <summary>
        /// The bought perk indexes of each perk kind (keyed by SpecType name).
        /// </summary>
        public Dictionary<string, List<int>> perksUnlocked;
        public System.Action<ModelEventStaffCountChangedData> ModelEventStaffCountChanged;
        public System.Action<ModelEventItemDroppedData> ModelEventItemDropped;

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

        public bool IsPerkUnlockedManual(string perkType, int perkIndex)
        {
            List<int> indexes;
            return perksUnlocked != null && perksUnlocked.TryGetValue(perkType, out indexes) && indexes.Contains(perkIndex);
        }

        public void SetPerkUnlockedManual(string perkType, int perkIndex)
        {
            perksUnlocked = perksUnlocked ?? new Dictionary<string, List<int>>();
            List<int> indexes;
            if (!perksUnlocked.TryGetValue(perkType, out indexes))
            {
                perksUnlocked.Add(perkType, indexes = new List<int>());
            }
            if (!indexes.Contains(perkIndex))
            {
                indexes.Add(perkIndex);
            }
        }

        /// <summary>
        /// The highest bought index of a perk kind, or -1 when none is bought.
        /// </summary>
        public int GetPerkHighestUnlockedLvl(string perkType)
        {
            List<int> indexes;
            return perksUnlocked != null && perksUnlocked.TryGetValue(perkType, out indexes) && indexes.Count > 0 ? indexes.Max() : -1;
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
