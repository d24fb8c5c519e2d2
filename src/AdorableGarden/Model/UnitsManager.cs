using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The units of a room by instance id, and the unique staff it has unlocked. Instance ids are
    /// unique across every manager, so a unit can be found from any room.
    /// </summary>
    public class UnitsManager
    {
        private static long lastInstanceId;

        public Dictionary<long, Unit> units = new Dictionary<long, Unit>();
        public List<string> staffTemplateIds = new List<string>();

        /// <summary>
        /// Makes a unit with a new instance id; isAdd also adds it here.
        /// </summary>
        public Unit Create(string templateId, bool isAdd = true)
        {
            Unit unit = new Unit(++lastInstanceId, templateId);
            if (isAdd)
            {
                Add(unit);
            }
            return unit;
        }

        public void Add(Unit unit)
        {
            units[unit.instanceId] = unit;
        }

        public bool Remove(long instanceId)
        {
            return units.Remove(instanceId);
        }

        public Unit Get(long instanceId)
        {
            Unit unit;
            return units.TryGetValue(instanceId, out unit) ? unit : null;
        }

        /// <summary>
        /// The instance id of the first unit of that template, or -1 when there is none.
        /// </summary>
        public long GetByTemplateId(string templateId)
        {
            return units.Values.FirstOrDefault(unit => unit.templateId == templateId)?.instanceId ?? -1L;
        }

        public int GetNumUnits()
        {
            return units.Count;
        }

        public int GetStaffIndex(string staffUnitTemplateId)
        {
            return staffTemplateIds.IndexOf(staffUnitTemplateId);
        }

        public int GetOrAddStaff(string staffUnitTemplateId)
        {
            int index = GetStaffIndex(staffUnitTemplateId);
            if (index < 0)
            {
                staffTemplateIds.Add(staffUnitTemplateId);
                index = staffTemplateIds.Count - 1;
            }
            return index;
        }
    }
}
