/*
 * Runs one wander round for a yard unit: walk to a random spot inside the AIWander zone, pause,
 * then go back to the next dispatcher. Init lazily builds the pool of eligible grid nodes on the
 * first tick. Each tick advances every queued unit through find path, move and wait, adding the
 * next action when the last one completes. On finishing, it appends this dispatcher's id to the
 * unit's completedDispatch, which the core yard dispatcher counts to decide what the unit does
 * next.
 */
using System.Collections.Generic;
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchWanderYard : AIDispatch
    {
        private bool isInit;
        private List<GridNodeBase> eligibleNodes;
        
        public AIDispatchWanderYard(string dispatchId, AIDispatch next) : base(dispatchId, next)
        {
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            // Any existing unit qualifies.
            return unit != null;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            base.AcceptUnit(context, unit);
        }
        
        private void Init(LogicContext context)
        {
            if (isInit) return;

            YardLogicContext yardCtx = context as YardLogicContext;
            InitEligibleNodes(yardCtx.View);

            isInit = true;
        }

        public GridNodeBase GetRandomEligibleNode(RandomUtil.Generator rng)
        {
            return eligibleNodes[rng.Range(0, eligibleNodes.Count)];
        }

        private void InitEligibleNodes(YardGameView gardenGameView)
        {
            // The null check stops a second build if this is called again.
            if (eligibleNodes != null)
                return;

            eligibleNodes = new List<GridNodeBase>();
            GridGraph gridGraph = PathfindingUtil.GetGraphByName(gardenGameView.astarPathGraphName);
            List<Collider2D> collider2ds = new List<Collider2D>();
            // A walkable node is eligible only if its position overlaps a collider on the AIWander
            // layer. Other walkable nodes are only counted, for the warning log.
            string[] aiLayerName = {"AIWander"};

            ContactFilter2D contactFilter2D = new ContactFilter2D()
            {
                layerMask = LayerMask.GetMask(aiLayerName),
                useLayerMask = true
            };
            int numNonEligible = 0;
            foreach (GridNodeBase node in gridGraph.nodes)
            {
                if (node.Walkable)
                {
                    if (Physics2D.OverlapPoint((Vector3) node.position, contactFilter2D, collider2ds) > 0)
                    {
                        eligibleNodes.Add(node);
                    }
                    else
                    {
                        numNonEligible++;
                    }
                }
            }

            SkyDebug.LogWarning($"[AIDispatchWander] numEligible: {eligibleNodes.Count} nonEligible: {numNonEligible}");
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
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

                if (unit.ai.aiActions.Count <= 0)
                {
                    // The random node's world position is converted to room space, which is the
                    // space the path request uses.
                    Vector3 pos = (Vector3) GetRandomEligibleNode(yard.Game.rng).position;
                    Vector2 roomPos = yard.View.GetSubView<YardSubView>().YardView.WorldToRoomPosition(pos);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, roomPos));
                    // The tick ends after one new path request, so the remaining queued units are
                    // visited on a later tick.
                    return;
                }
                
                if (!unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
                {
                    i++;
                    continue;
                }

                var lastAIAction = unit.ai.aiActions[unit.ai.aiActions.Count - 1];
                if (lastAIAction is AIActionWait)
                {
                    unitIds.RemoveAt(i);
                    unit.ai.completedDispatch.Add(dispatcherId);
                    // History is capped at 100 entries by dropping the oldest, so wander counts
                    // reflect only recent dispatches.
                    if (unit.ai.completedDispatch.Count > 100)
                    {
                        unit.ai.completedDispatch.RemoveAt(0);
                    }
                    nextDispatcher.AcceptUnit(context, unit);
                    continue;
                }
                else if (lastAIAction is AIActionMoveIL)
                {
                    // After moving, the unit pauses for a random 2 to 6 seconds.
                    float numSec = yard.Game.rng.Range(2.0f, 6.0f);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionWait(numSec));
                }
                else if (lastAIAction is AIActionFindPath)
                {
                    var curAIAction = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                    // Uses the endpoints and path from the completed path request.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMoveIL(curAIAction.roomFrom, curAIAction.roomTo, curAIAction.path));
                }
                else
                {
                    throw new UnityException(
                        $"[AIDispatchWanderYard].OnUpdate10FPS failed to find valid handler for: {unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType}");
                }

                i++;
            }
        }
    }
}
