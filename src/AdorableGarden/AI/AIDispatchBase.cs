using System.Collections.Generic;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// A dispatcher runs one kind of work for the units it has accepted (listed in unitIds) and
    /// hands each unit to nextDispatcher when that work is done.
    /// </summary>
    public abstract class AIDispatchBase
    {
        public string dispatcherId;
        public AIDispatch nextDispatcher;
        public List<long> unitIds = new List<long>();

        protected AIDispatchBase(string dispatcherId, AIDispatch nextDispatcher)
        {
            this.dispatcherId = dispatcherId;
            this.nextDispatcher = nextDispatcher;
        }

        public abstract bool IsCanAccept(LogicContext context, Unit unit);

        public abstract void AcceptUnit(LogicContext context, Unit unit);

        public abstract bool IsMaxCapacity(LogicContext context);

        public abstract void OnUpdate10FPS(LogicContext context, float deltaTime10FPS);

        /// <summary>
        /// Per-frame work; only dispatchers that move units every frame (connectors, pets) have any.
        /// </summary>
        public virtual void OnUpdate(LogicContext context, float deltaTime)
        {
        }
    }
}
