using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Named values the garden keeps between sessions (timers, cooldowns, patterns).
    /// </summary>
    public class PersistVarsManager
    {
        public Dictionary<string, object> vars = new Dictionary<string, object>();

        public T GetVar<T>(string key, T defaultValue = default(T))
        {
            object value;
            if (!vars.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// True when the key holds a value of type T.
        /// </summary>
        public bool IsHasVar<T>(string key)
        {
            object value;
            return vars.TryGetValue(key, out value) && value is T;
        }

        public void SetVar(string key, object value)
        {
            vars[key] = value;
        }
    }
}
