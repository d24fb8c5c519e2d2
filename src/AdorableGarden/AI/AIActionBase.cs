using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One step of a unit's AI (find a path, move, wait...). The unit runs its newest action each
    /// frame until the action marks itself completed; its dispatcher then queues the next one.
    /// </summary>
    public abstract class AIActionBase
    {
        public long instanceId;
        /// <summary>
        /// The action's class name, which GetAIActionOfType looks actions up by.
        /// </summary>
        public string actionType;
        public bool isCompleted;

        /// <summary>
        /// An action with no work of its own is done on its first update.
        /// </summary>
        public virtual void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            isCompleted = true;
        }
    }
}
