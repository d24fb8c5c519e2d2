using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Pathfinding.Util;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// A unit's AI state: its queue of actions (run in order), the dispatchers it has been
    /// through, its path-following cursor and a small key/value store.
    /// </summary>
    public class UnitAI
    {
        public List<AIActionBase> aiActions = new List<AIActionBase>();
        /// <summary>
        /// One-shot: the core dispatcher sends the unit to this dispatcher id next, then clears it.
        /// </summary>
        public string defaultAIDispatcher;
        public List<string> completedDispatch = new List<string>();
        public long aiRequestId;
        public float awakeSecLeft;
        public PathInterpolator pathfindingInterpolator = new PathInterpolator();
        public PathInterpolator.Cursor pathfindingCursor;
        private readonly Dictionary<string, object> dataStore = new Dictionary<string, object>();

        /// <summary>
        /// Runs the first action not yet completed: a dispatcher may queue several (find a path,
        /// move, face, wait) and they run one after another. The unit's awake time runs down.
        /// </summary>
        public void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            awakeSecLeft -= deltaTime;
            aiActions.Find(aiAction => !aiAction.isCompleted)?.OnUpdate(context, deltaTime, unit);
        }

        /// <summary>
        /// The newest queued action of that type, or null.
        /// </summary>
        public AIAction GetAIActionOfType(string actionType)
        {
            return aiActions.FindLast(action => action.actionType == actionType) as AIAction;
        }

        public void ClearAIActions()
        {
            aiActions.Clear();
        }

        public T GetDataStoreValue<T>(string key, T defaultValue)
        {
            object value;
            return dataStore.TryGetValue(key, out value) ? (T)value : defaultValue;
        }

        public void SetDataStoreValue<T>(string key, T value)
        {
            dataStore[key] = value;
        }
    }
}
