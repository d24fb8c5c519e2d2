using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A hired staff member: its level, the bread hearts (xp) fed towards the next level, the skin it wears
    /// and the values its buff keeps between sessions.
    /// </summary>
    public class Staff
    {
        public string staffId;
        public int lvl = 1;
        public int xp;
        public string skinId;
        Dictionary<string, object> dataValues = new Dictionary<string, object>();

        public Staff(string staffId)
        {
            this.staffId = staffId;
        }

        public T GetDataValue<T>(string key, T defaultValue)
        {
            if (!dataValues.TryGetValue(key, out object value) || value == null)
            {
                return defaultValue;
            }
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetDataValue<T>(string key, T value)
        {
            dataValues[key] = value;
        }

        /// <summary>
        /// Wears skinId; null goes back to the staff's own look.
        /// </summary>
        public void SetSkin(string skinId)
        {
            this.skinId = skinId;
        }
    }

    /// <summary>
    /// The staff the player has hired, by staff template id.
    /// </summary>
    public class StaffManager
    {
        public List<Staff> staffs = new List<Staff>();

        public Staff Get(string staffId)
        {
            return staffs.Find(staff => staff.staffId == staffId);
        }

        /// <summary>
        /// Hires staffId at level 1; an already hired one is returned as it is.
        /// </summary>
        public Staff Add(string staffId)
        {
            Staff staff = Get(staffId);
            if (staff == null)
            {
                staff = new Staff(staffId);
                staffs.Add(staff);
            }
            return staff;
        }
    }
}
