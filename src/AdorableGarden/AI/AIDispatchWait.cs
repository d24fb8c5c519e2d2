/*
 * Parks units indefinitely: each held unit with no actions gets a wait action with duration -1.
 * Units are removed only when they no longer exist, so this class itself never passes a unit to
 * its next dispatcher.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchWait : AIDispatchGarden
    {
        private HashSet<long> pathingUnits = new HashSet<long>();

        public AIDispatchWait(string dispatchId, AIDispatch next) : base(dispatchId, next)
        {
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            // Accepts any unit and reports no capacity limit.
            return true;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            // keep the units inside with random wait actions
            for (int i = 0; i < unitIds.Count;)
            {
                long unitInstId = unitIds[i];
                Unit unit = context.game.GetUnit(unitInstId);
                // unit instance is no longer there
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                
                // Unlike the other dispatchers this does not return here, so every idle unit gets
                // its wait action in the same tick.
                if (unit.ai.aiActions.Count <= 0)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionWait(-1));
                }
                
                i++;
            }
        }
    }
}
