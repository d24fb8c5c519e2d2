/*
 * Sends a honey-carrying unit to one drop point and passes it on once the honey is dropped. Init
 * runs lazily on the first tick: it finds the placement named by placementId and builds a pool of
 * walkable grid nodes at a middle distance from it. Each tick walks the queued units through a
 * fixed chain: find a path to the placement, move along it, then drop honey. The next action is
 * added when the last one completes. At the end the dispatcher id goes into completedDispatch and
 * the unit goes to the next dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchDropHoneyYard : AIDispatch
    {
        private bool isInit;
        private string placementId;
        private PlacementPt placement;
        private List<GridNodeBase> eligibleNodes;
        
        public AIDispatchDropHoneyYard(string dispatchId, string placementId, AIDispatch next) : base(dispatchId, next)
        {
            this.placementId = placementId;
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            // Only units in the carry-honey state qualify.
            return unit != null && unit.unitState is UnitStateCarryHoney;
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

            YardLogicContext yard = context as YardLogicContext;
            var yardView = yard.View.GetSubView<YardSubView>().YardView;
            placement = yardView.GetPlacementPoint(placementId);
            if (placement == null)
            {
                throw new UnityException(
                    $"[AIDispatchDropHoneyYard].Init failed to find: {placementId}");
            }

            // Ranks the walkable nodes of the yard's A* grid graph by squared world distance to
            // the placement. Squared values keep the same order as true distances.
            GridGraph gridGraph = PathfindingUtil.GetGraphByName(yard.View.astarPathGraphName);
            List<KeyValuePair<GridNodeBase, float>> distToPlacement = new List<KeyValuePair<GridNodeBase, float>>();
            foreach (GridNodeBase node in gridGraph.nodes)
            {
                if (node.Walkable)
                {
                    float sqrDist = ((Vector3) node.position - placement.GetPositionInWorldSpace()).sqrMagnitude;
                    distToPlacement.Add(new KeyValuePair<GridNodeBase, float>(node, sqrDist));
                }
            }
            
            
            // The comparator returns the sign of the float difference, since Sort needs an int
            // result.
            distToPlacement.Sort((KeyValuePair<GridNodeBase, float> a, KeyValuePair<GridNodeBase, float> b) =>
            {
                var diff = a.Value - b.Value;
                if (diff < 0) return -1;
                if (diff > 0) return 1;
                return 0;
            });

            // Keeps up to the 36 nearest nodes, then removes the nearer half (Count / 2, rounded
            // down). With 36 nodes, ranks 19 to 36 stay; with 5 nodes, the 3 farthest stay.
            List<KeyValuePair<GridNodeBase, float>> firstFive = distToPlacement.Take(36).ToList();
            firstFive.RemoveRange(0, firstFive.Count / 2);

            eligibleNodes = firstFive.Select((t) => t.Key).ToList();
            isInit = true;
        }

        /// <summary>
        /// Valid only after Init has filled eligibleNodes.
        /// </summary>
        public GridNodeBase GetRandomEligibleNode(RandomUtil.Generator rng)
        {
            return eligibleNodes[rng.Range(0, eligibleNodes.Count)];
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

                // An empty action list means the unit has just arrived. Units routed by the core
                // yard dispatcher arrive this way because its AcceptUnit clears their actions.
                if (unit.ai.aiActions.Count <= 0)
                {
                    Vector3 pos = (Vector3) GetRandomEligibleNode(yard.Game.rng).position;
                    Vector2 roomPos = yard.View.GetSubView<YardSubView>().YardView.WorldToRoomPosition(pos);
                    // A path from the unit's position to the drop placement is requested, and the
                    // whole update ends for this tick, so later queued units wait for a following
                    // tick.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, placement.GetPositionInRoomSpace()));
                    return;
                }
                
                // A unit whose latest action is still running is skipped until that action
                // completes.
                if (!unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
                {
                    i++;
                    continue;
                }

                var lastAIAction = unit.ai.aiActions[unit.ai.aiActions.Count - 1];
                // Each completed step adds the next one: find path, then move, then drop honey. A
                // completed drop finishes the round.
                if (lastAIAction is AIActionDropHoney)
                {
                    unitIds.RemoveAt(i);
                    unit.ai.completedDispatch.Add(dispatcherId);
                    nextDispatcher.AcceptUnit(context, unit);
                    continue;
                }
                else if (lastAIAction is AIActionMove)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionDropHoney(placementId));
                }
                else if (lastAIAction is AIActionFindPath)
                {
                    var curAIAction = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(curAIAction.roomFrom, curAIAction.roomTo, curAIAction.path));
                }
                else
                {
                    // Any other completed action type throws.
                    throw new UnityException(
                        $"[AIDispatchWanderYard].OnUpdate10FPS failed to find valid handler for: {unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType}");
                }

                i++;
            }
        }
    }
}
