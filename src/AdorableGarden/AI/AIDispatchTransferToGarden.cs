/*
 * Walks guest units to the yard's PlacementEntrance and moves them out of the yard into the
 * garden. Each queued unit first gets a path request to the entrance. When that completes, it gets
 * a move along the found path. When the move completes, the unit exits the yard room, leaves this
 * queue, and is passed to the AI's TransferToGarden. A unit whose last completed action is
 * anything else goes back to the next dispatcher instead.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchTransferToGarden : AIDispatch
    {
        private bool isInit;
        /// <summary>
        /// Resolved once in Init from the yard view. Its room-space position is the target of every
        /// path request here.
        /// </summary>
        public PlacementPt exitPlacement { get; private set; }
        private HashSet<long> pathingUnits = new HashSet<long>();
        
        public AIDispatchTransferToGarden(AIDispatch next) : base(nameof(AIDispatchTransferToGarden), next)
        {
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            if (unit == null)
                return false;

            UnitTemplate template = UnitTemplate.GetUnitById(unit.templateId);
            // Only units whose template is a guest template qualify.
            return template is GuestUnitTemplate;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            base.AcceptUnit(context, unit);
            if (pathingUnits.Contains(unit.instanceId))
            {
                pathingUnits.Remove(unit.instanceId);
            }
        }

        private void Init(LogicContext context)
        {
            if (isInit) return;

            var yardView = context.view.GetSubView<YardSubView>().YardView;
            exitPlacement = yardView.GetPlacementPoint("PlacementEntrance");
            
            isInit = true;
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
            if (!isInit)
                return;

            YardLogicContext yard = context as YardLogicContext;
            int i = 0;
            while (i < unitIds.Count)
            {
                long instanceId = unitIds[i];
                Unit unit = context.game.GetUnit(instanceId);
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }

                // An arriving unit has no actions. The path request is queued and the tick ends
                // here, leaving later queued units for a following tick.
                if (unit.ai.aiActions.Count <= 0)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, exitPlacement.GetPositionInRoomSpace()));
                    return;
                }
                
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
                {
                    // With exactly one completed action, that action is the path request, so its
                    // from point, to point and path feed the move.
                    if (unit.ai.aiActions.Count == 1)
                    {
                        var curAIAction = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMoveIL(curAIAction.roomFrom, curAIAction.roomTo, curAIAction.path));
                    }
                    else 
                    {
                        if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionMoveIL)
                        {
                            // The unit exits the yard room, leaves this queue, and then is handed
                            // to the garden.
                            yard.Game.UnitExitRoom(unit);
                            unitIds.RemoveAt(i);
                            yard.Ai.TransferToGarden(unit);
                            continue;
                        }
                        else
                        {
                            // Any other completed last action ends the sequence and returns the
                            // unit to the next dispatcher.
                            unitIds.RemoveAt(i);
                            nextDispatcher.AcceptUnit(context, unit);
                            continue;
                        }
                    }
                }

                i++;
            }
        }
    }
}
