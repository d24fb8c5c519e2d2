/*
 * Moves the two neighbor avatar units in a garden to their own lounge placements and holds them
 * there. After the path and move, each unit gets a neighbor-wait action. Once avatarManager has no
 * waiting neighbor, the wait's duration is drained to zero so it can end. The completed unit then
 * goes to exitDispatcher if there is also no invited neighbor, or to the next dispatcher if there
 * is one. Paths that need a connector are handed to a connector dispatcher, and the unit's id is
 * recorded in pathingUnits.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchNeighborWait : AIDispatchGarden
    {
        private HashSet<long> pathingUnits = new HashSet<long>();
        /// <summary>
        /// Receives units once avatarManager holds neither an invited nor a waiting neighbor.
        /// </summary>
        private AIDispatch exitDispatcher;
        
        public AIDispatchNeighborWait(string dispatchId, AIDispatch exitDispatcher, AIDispatch next) : base(dispatchId, next)
        {
            this.exitDispatcher = exitDispatcher;
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            // Accepts only the two neighbor avatar templates; a null unit yields null from the
            // null-conditional access and is rejected.
            return unit?.templateId == "AvatarNeighborYouUnitTemplate" || 
                   unit?.templateId == "AvatarNeighborPartnerUnitTemplate";
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        /// <summary>
        /// Both true branches require waitingNeighbor to be null, so the result depends only on
        /// that field: invNeighbor set or unset gives true, and a waiting neighbor gives false.
        /// </summary>
        private bool IsDoneWaiting(GardenGame game)
        {
            if (game.avatarManager.invNeighbor == null && game.avatarManager.waitingNeighbor == null) return true;
            if (game.avatarManager.invNeighbor != null && game.avatarManager.waitingNeighbor == null) return true;
            return false;
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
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
                    GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
                    string placementId = null;
                    // The "You" avatar goes to lounge placement 2 and the other accepted template
                    // to placement 3, so the two units never share a spot.
                    if (unit.templateId == "AvatarNeighborYouUnitTemplate")
                    {
                        placementId = LoungeFloorDef.GetAvatarPlacementId(2);
                    }
                    else
                    {
                        placementId = LoungeFloorDef.GetAvatarPlacementId(3);
                    }
                    Vector3 placementPos= gardenView.GetPlacementPoint(nameof(LoungeFloorDef), placementId).GetPositionInRoomSpace();
                    unit.ai.aiActions.Add (AIActionFactory.CreateAIActionFindPath(unit.pos, placementPos));
                    // The return ends this tick, so the remaining units are handled on a later
                    // tick.
                    return;
                }
                
                
                // drain the duration so it can end
                if (IsDoneWaiting(gardenLogicContext.Game) == true && unit.ai.GetAIActionOfType(nameof(AIActionNeighborWait)) != null)
                {
                    (unit.ai.GetAIActionOfType(nameof(AIActionNeighborWait)) as AIActionNeighborWait).duration = 0;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == true)
                {
                    // on first path, add movement actions
                    if (unit.ai.aiActions.Count == 1)
                    {
                        AIActionFindPath actionFindPath = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                        if (AssignToConnectorDispatch(context, actionFindPath, unit) == true)
                        {
                            pathingUnits.Add(unit.instanceId);
                            unitIds.RemoveAt(i);
                            continue;
                        }
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(actionFindPath.roomFrom, actionFindPath.roomTo, actionFindPath.path));
                    }
                    // on second path, add wait action, waiting for dialog to finish
                    else if(unit.ai.GetAIActionOfType(nameof(AIActionNeighborWait)) == null)
                    {
                        // Arrival at the placement adds the wait: duration 0 when waiting is
                        // already over, otherwise -1, which the drain step above later sets to 0.
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionNeighborWait(IsDoneWaiting(gardenLogicContext.Game)?0:-1)); // dialog is done and doesn't need to wait
                    }
                    // wait action is no longer needed
                    else if (gardenLogicContext.Game.avatarManager.invNeighbor == null && gardenLogicContext.Game.avatarManager.waitingNeighbor == null)
                    {
                        unitIds.RemoveAt(i);
                        exitDispatcher.AcceptUnit(context, unit);
                        continue;
                    }
                    // user changed their mind and wants to keep them in this room
                    else if(gardenLogicContext.Game.avatarManager.invNeighbor != null && gardenLogicContext.Game.avatarManager.waitingNeighbor == null)
                    {
                        unitIds.RemoveAt(i);
                        nextDispatcher.AcceptUnit(context, unit);
                        continue;
                    }
                    
                }
                
                i++;
            }
        }
    }
}
