using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The units of a room by instance id, and the unique staff it has unlocked.
    /// </summary>
    public class UnitsManager
    {
        public Dictionary<long, Unit> units = new Dictionary<long, Unit>();
        public List<string> staffTemplateIds = new List<string>();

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
