/*
 * Stores one perk's state plus a loosely typed variable bag. GetVar reads a variable back with a
 * fallback and type conversion, and SetVar creates the bag on first write.
 */
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A perk the player holds: its template id, status, level and custom variables.
    /// </summary>
    public class Perk
    {
        public string templateId;
        public string perkId => templateId;
        public PerkStatus status;
        public int lvl;
        public Dictionary<string, object> customVars;

        public T GetVar<T>(string key, T defaultValue = default(T))
        {
            object value;
            // A missing bag, a missing key and a stored null all give defaultValue.
            if (customVars == null || !customVars.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            // A value already of type T is returned as it is; otherwise Convert.ChangeType
            // converts it, so a stored long 5 read as int gives 5, and a value that cannot be
            // converted throws.
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetVar(string key, object value)
        {
            if (customVars == null)
            {
                customVars = new Dictionary<string, object>();
            }
            customVars[key] = value;
        }
    }
}
