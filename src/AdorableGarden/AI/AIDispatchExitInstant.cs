/*
 * Sends each held unit in a garden context straight out with a single exit action and no pathing.
 * Once that action completes, the unit is dropped from this dispatcher's list.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchExitInstant : AIDispatch
    {
        public AIDispatchExitInstant(string dispatchId) : base(dispatchId, null)
        {
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return unit != null;
        }
        
        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            // Any other context type throws.
            if((context is GardenLogicContext) == false)
                throw new UnityException("[AIDispatchExit].OnUpdate10FPS currently only supports Garden Logic Context");

            GardenLogicContext gardenLogicContext = context as GardenLogicContext;
            
            for (int i = 0; i < unitIds.Count;)
            {
                long unitInstId = unitIds[i];
                Unit unit = gardenLogicContext.Game.GetUnit(unitInstId);
                // unit instance is no longer there
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                
                if (unit.ai.aiActions.Count <= 0)
                {
                    // The return ends this tick, so the remaining units each get their exit action
                    // on later ticks.
                    unit.ai.aiActions.Add (AIActionFactory.CreateAIActionExit());
                    return;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == true)
                {
                    // remove the unit from logic
                    unitIds.RemoveAt(i);
                }
                else {
                    i++;
                }
            }
        }
    }
}
