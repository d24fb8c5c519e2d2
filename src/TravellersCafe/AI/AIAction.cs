using System.Collections.Generic;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// A new action is running (0). The older and newer code name the finished state differently; all of those
    /// names, NOT_RUNNING too (BuffSpooky waits and leaves with it where the other guests' buffs use Done), are one value.
    /// </summary>
    public enum AIActionStatus
    {
        Running = 0,
        Done = 1,
        NOT_RUNNING = Done,
        DONE = Done,
        Complete = Done,
        Completed = Done,
        END = Done,
        Ended = Done,
        Finish = Done,
        Finished = Done,
    }

    /// <summary>
    /// One step of a unit's plan. Its controller (X+"Controller") runs it each tick until status is Done; state a
    /// shared controller needs per action is kept in the runtime vars.
    /// </summary>
    public abstract class AIAction
    {
        public AIActionStatus status;

        Dictionary<string, object> runtimeVars;

        public T GetRuntimeVar<T>(string key, T defaultValue)
        {
            if (runtimeVars != null && runtimeVars.TryGetValue(key, out object value) && value is T)
            {
                return (T)value;
            }
            return defaultValue;
        }

        public void SetRuntimeVar<T>(string key, T value)
        {
            if (runtimeVars == null)
            {
                runtimeVars = new Dictionary<string, object>();
            }
            runtimeVars[key] = value;
        }
    }
}
