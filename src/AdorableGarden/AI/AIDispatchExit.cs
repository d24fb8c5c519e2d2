/*
 * Walks yard units to an exit placement point and then takes them out of the game. A unit with no
 * actions gets a path request. When that completes, a move and an exit action are appended
 * together. When the exit action completes, the unit is removed with UnitExitRoom and dropped from
 * this dispatcher. Only a YardLogicContext is supported, and the placement point is resolved on
 * the first update.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchExit : AIDispatch
    {
        /// <summary>
        /// Id of the yard placement point; resolved into placementPt on the first update.
        /// </summary>
        private string placementId;
        
        /// <summary>
        /// Public and cached: a value already set, whether from the lookup or from outside, skips
        /// the lookup.
        /// </summary>
        public PlacementPt placementPt;
        
        public AIDispatchExit(string dispatchId, string placementId) : base(dispatchId, null)
        {
            this.placementId = placementId;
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
            // Any other context type throws, since the lookups below need the yard view and yard
            // game.
            if((context is YardLogicContext) == false)
                throw new UnityException("[AIDispatchExit].OnUpdate10FPS currently only supports yard Logic Context");

            YardLogicContext yardLogicContext = context as YardLogicContext;
            if (placementPt == null) placementPt = yardLogicContext.View.GetSubView<YardSubView>().YardView.GetPlacementPoint(placementId);
            
            for (int i = 0; i < unitIds.Count;)
            {
                long unitInstId = unitIds[i];
                Unit unit = yardLogicContext.Game.unitsManager.Get(unitInstId);
                // unit instance is no longer there
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                
                if (unit.ai.aiActions.Count <= 0)
                {
                    // The return ends this tick, so the remaining units are handled on a later
                    // tick.
                    unit.ai.aiActions.Add (AIActionFactory.CreateAIActionFindPath(unit.pos, placementPt.GetPositionInRoomSpace()));
                    return;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == true)
                {
                    // on first path, add movement actions
                    if (unit.ai.aiActions.Count == 1)
                    {
                        AIActionFindPath actionFindPath = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(actionFindPath.roomFrom, actionFindPath.roomTo, actionFindPath.path));
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());
                    }
                    else
                    {
                        // remove the unit from logic
                        yardLogicContext.Game.UnitExitRoom(unit);
                        unitIds.RemoveAt(i);
                        continue;
                    }
                    
                }
                // Reached by units still in progress or that have just received their move and
                // exit actions.
                i++;
            }
        }
    }
}
