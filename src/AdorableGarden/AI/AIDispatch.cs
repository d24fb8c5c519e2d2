/*
 * Base acceptance for dispatchers: a unit is taken at most once, by instance id. On acceptance its
 * queued AI actions are cleared, so the dispatcher drives it from an empty queue.
 */
using Miraren.AdorableGarden.Model;
using Pathfinding;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public abstract class AIDispatch : AIDispatchBase
    {
        public AIDispatch(string dispatcherId, AIDispatch next) : base(dispatcherId, next)
        {
        }
        
        public override bool IsCanAccept(LogicContext context, Miraren.AdorableGarden.Model.Unit unit)
        {
            if (unit == null)
                return false;
            //cannot accept unit that we have already accepted
            for(int i = 0; i < unitIds.Count; ++i)
            {
                // Linear scan of the accepted ids; a duplicate is refused.
                if (unitIds[i] == unit.instanceId)
                    return false;
            }
            return true;
        }
        
        public override void AcceptUnit(LogicContext context, Miraren.AdorableGarden.Model.Unit unit)
        {
            if (!IsCanAccept(context, unit))
            {
                return;
            }
            this.unitIds.Add(unit.instanceId);
            // Runs only after the id is recorded, so the unit counts as accepted from then on.
            unit.ai.ClearAIActions();
        }
    }
}
