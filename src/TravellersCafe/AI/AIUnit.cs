using System.Collections.Generic;
using Miraren.TravellersCafe.Model;
using Pathfinding.Util;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's side of a unit: its queue of actions, run in order, and the dispatchers it has finished with.
    /// </summary>
    public partial class AIUnit
    {
        public Unit unit;
        /// <summary>
        /// Walks the unit along the path of its current move.
        /// </summary>
        public PathInterpolator pathfindingInterpolator = new PathInterpolator();

        List<AIAction> actions = new List<AIAction>();
        List<string> dispatchersDone = new List<string>();
        string forcedNextTask;

        public AIUnit(Unit unit)
        {
            this.unit = unit;
        }

        public void AddAiAction(AIAction action)
        {
            actions.Add(action);
        }

        public void ClearAiAction()
        {
            actions.Clear();
        }

        public int GetNumAIActions()
        {
            return actions.Count;
        }

        /// <summary>
        /// The action at index, or null when index is out of range (-1 from GetAIActionIndexByType when none).
        /// </summary>
        public AIAction GetAIActionByIndex(int index)
        {
            return index >= 0 && index < actions.Count ? actions[index] : null;
        }

        /// <summary>
        /// Index of the first action of exactly type T, or -1.
        /// </summary>
        public int GetAIActionIndexByType<T>()
        {
            return actions.FindIndex(action => action.GetType() == typeof(T));
        }

        /// <summary>
        /// The first action not done yet, or null.
        /// </summary>
        public AIAction GetCurAction()
        {
            return actions.Find(action => action.status != AIActionStatus.Done);
        }

        public bool IsHaveActions()
        {
            return actions.Count > 0;
        }

        public bool IsActionsCompleted()
        {
            return GetCurAction() == null;
        }

        public void OnDispatcherDone(string dispatcherId)
        {
            dispatchersDone.Add(dispatcherId);
        }

        /// <summary>
        /// How many times the unit finished any of the dispatchers.
        /// </summary>
        public int CountDispatcherOrderComplete(params string[] dispatcherIds)
        {
            int count = 0;
            foreach (string id in dispatchersDone)
            {
                if (System.Array.IndexOf(dispatcherIds, id) >= 0)
                {
                    count++;
                }
            }
            return count;
        }

        public string GetForcedNextTask()
        {
            return forcedNextTask;
        }

        public void ForceNextTask(string task)
        {
            forcedNextTask = task;
        }

        /// <summary>
        /// Runs the current action for one tick.
        /// </summary>
        public void OnUpdate(GameLogicContext context, AIActionManager actionManager, float deltaTime)
        {
            AIAction action = GetCurAction();
            if (action != null)
            {
                actionManager.OnUpdate(context, action, deltaTime, unit);
            }
        }
    }
}
