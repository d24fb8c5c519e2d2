/*
 * Moves a unit between floors through a connector described by a from and a to placement point and
 * their floor indices. The work runs every frame in OnUpdate; the 10 FPS update does nothing. The
 * chain is: path to the from point; then move there, enter the connector, and request a path from
 * the from point to the to point; then move to the to point and exit the connector. When that last
 * action completes, the unit is passed to the next dispatcher.
 */
using System.Collections.Generic;
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchUseConnector : AIDispatch
    {
        /// <summary>
        /// Entry point on the starting floor; the unit paths here first.
        /// </summary>
        public PlacementPt placementPtFrom;
        /// <summary>
        /// Exit point on the destination floor; the second path runs from the entry point to here.
        /// </summary>
        public PlacementPt placementPtTo;

        /// <summary>
        /// Floor indices passed to both the enter-connector and exit-connector actions.
        /// </summary>
        public int placementFloorIndexFrom;
        public int placementFloorIndexTo;
        
        public AIDispatchUseConnector(string dispatchId, PlacementPt placementFrom, PlacementPt placementTo, int placementFloorIndexFrom, int placementFloorIndexTo, AIDispatch next) : base(dispatchId, next)
        {
            this.placementPtFrom = placementFrom;
            this.placementPtTo = placementTo;

            this.placementFloorIndexFrom = placementFloorIndexFrom;
            this.placementFloorIndexTo = placementFloorIndexTo;
        }
        
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return unit != null;
        }
        
        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void OnUpdate(LogicContext context, float deltaTime)
        {
            // The cast assumes a GardenLogicContext.
            GardenLogicContext gardenLogicContext = context as GardenLogicContext;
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
                
                // add the default path to the connector first and auto calc the best connector in BaseUnitAIMovementComponent
                if (unit.ai.aiActions.Count <= 0)
                {
                    GardenTemplate currGardenTemplate = GardenTemplate.GetGardenTemplateById(gardenLogicContext.Game.gardenTemplateId);
                    RoomView rv = context.view.GetSubView<RoomSubView>().GetRoomView();
                    unit.ai.aiActions.Add (AIActionFactory.CreateAIActionFindPath(unit.pos, placementPtFrom.GetPositionInRoomSpace()));
                    // The return ends this frame, so the remaining units are handled in a later
                    // frame.
                    return;
                }
                
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == true)
                {
                    // expecting a successful move action, and everything is nice
                    if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionFindPath)
                    {
                        AIActionFindPath actionFindPath = unit.ai.aiActions[unit.ai.aiActions.Count - 1] as AIActionFindPath;
                        List<GraphNode> path = actionFindPath.path.path;

                        // assume 1 floor 
                        if(unit.ai.aiActions.Count == 1)
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, placementPtFrom.GetPositionInRoomSpace(), actionFindPath.path)); // pathing to the connector
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionEnterConnector(placementFloorIndexFrom, placementFloorIndexTo)); // wait action
                            // This path request is the last action, so its completion on a later
                            // frame leads to the else branch below.
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(placementPtFrom.GetPositionInRoomSpace(), placementPtTo.GetPositionInRoomSpace())); // set action find path again                        
                        }
                        else
                        {
                            // The second path has completed, so the unit moves to the exit point
                            // and leaves the connector.
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, placementPtTo.GetPositionInRoomSpace(), actionFindPath.path));
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExitConnector(placementFloorIndexFrom, placementFloorIndexTo));
                        }
                        
                    }
                    // if not finish pathing, accept to the next avaiable dispatch
                    else
                    {
                        unitIds.RemoveAt(i);
                        nextDispatcher.AcceptUnit(context, unit);
                        continue;
                    }
                    
                }
                i++;
            }
        }
        
        /// <summary>
        /// Left empty because the connector chain is driven every frame from OnUpdate.
        /// </summary>
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            
        }
    }
}
