using System.Collections.Generic;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// A node of the AI routing tree: it accepts units, gives them actions each 10 FPS tick, and hands them to
    /// nextDispatcher when it is done with them. unitIds lists the units it owns now.
    /// </summary>
    public abstract class AIDispatch
    {
        public string dispatcherId { get; protected set; }
        public AIDispatch nextDispatcher { get; protected set; }
        public List<long> unitIds = new List<long>();

        protected AIDispatch(string dispatcherId, AIDispatch nextDispatcher)
        {
            this.dispatcherId = dispatcherId;
            this.nextDispatcher = nextDispatcher;
        }

        public void SetNext(AIDispatch next)
        {
            nextDispatcher = next;
        }

        public abstract bool IsMaxCapacity(GameLogicContext context);

        public abstract bool IsCanAccept(AIUnit aiUnit);

        public abstract void AcceptUnit(GameLogicContext context, AIUnit aiUnit);

        public abstract void OnUpdate10FPS(GameLogicContext context, float deltaTime);
    }
}
