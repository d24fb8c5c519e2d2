/*
 * Makes units wander: each one paths to a random walkable grid node that lies inside a collider on
 * the "AIWander" layer, moves there, and waits 2 to 6 seconds. After the wait, the unit is marked
 * in completedDispatch and handed to the next dispatcher. Paths that need a connector are handed
 * to a connector dispatcher. On the first tick the set of eligible nodes is built once from the
 * pathfinding grid and physics overlap tests, then reused.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System;
using System.Collections.Generic;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchWander : AIDispatchGarden
    {
        public AIDispatchWander(string dispatchId, AIDispatch next) : base(dispatchId, next)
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

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            base.AcceptUnit(context, unit);
        }

        private bool isInit;
        /// <summary>
        /// Cache of target nodes; null until Init has run.
        /// </summary>
        private List<GridNodeBase> eligibleNodes;

        private void Init(LogicContext context)
        {
            if (isInit) return;
            // do init

            GardenLogicContext gardenLogicContext = context as GardenLogicContext;
            InitEligibleNodes(gardenLogicContext.View);
            isInit = true;
        }


        /// <summary>
        /// Requires Init to have run and at least one eligible node, since indexing an empty list
        /// throws.
        /// </summary>
        public GridNodeBase GetRandomEligibleNode(RandomUtil.Generator rng)
        {
            return eligibleNodes[rng.Range(0, eligibleNodes.Count)];
        }
        
        private void InitEligibleNodes(GardenGameView gardenGameView)
        {
            // The cache is built once per instance, even if Init runs again.
            if (eligibleNodes != null) return;
            // build cache
            eligibleNodes = new List<GridNodeBase>();
            GridGraph gridGraph = gardenGameView.astarPathGraphName.GetGraphByName();
            // Reusable result list for the overlap test below.
            List<Collider2D> guestWander1 = new List<Collider2D>();
            string LAYERMASK_NAME = "AIWander";
            // Only colliders on the AIWander layer count in the overlap test.
            ContactFilter2D wanderBlockFilter = new ContactFilter2D()
            {
                layerMask = LayerMask.GetMask(LAYERMASK_NAME),
                useLayerMask = true
            };
            int numNonEligible = 0;
            foreach (GridNodeBase node in gridGraph.nodes)
            {
                if (node.Walkable == false) continue;
                var numHit = Physics2D.OverlapPoint((Vector3)node.position, wanderBlockFilter, guestWander1);
                // A walkable node is eligible only when it lies inside at least one AIWander
                // collider. Example: 100 walkable nodes with 30 inside such colliders give 30
                // eligible and 70 non-eligible.
                if (numHit > 0)
                {
                    eligibleNodes.Add(node);
                }
                else
                {
                    ++numNonEligible;
                }
                
            }
            SkyDebug.LogWarning($"[AIDispatchWander] numEligible: { eligibleNodes.Count} nonEligible: {numNonEligible}");
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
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

                if (unit.ai.aiActions.Count <= 0)
                {
                    // The random node's grid position is converted to room space before the path
                    // request; the return ends this tick, so later units wait for a later tick.
                    Vector3 spot = (Vector3)GetRandomEligibleNode(gardenLogicContext.Game.rng).position;
                    Vector2 spotWorldPos = gardenLogicContext.View.GetSubView<GardenSubView>().GardenView.WorldToRoomPosition(spot);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, spotWorldPos));
                    return;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                {
                    i++;
                    continue;
                }
                                
                // A completed wait ends this wander cycle.
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionWait)
                {
                    unitIds.RemoveAt(i);
                    unit.ai.completedDispatch.Add(dispatcherId);
                    nextDispatcher.AcceptUnit(context, unit);
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionMove)
                {
                    // Pause length after arriving, drawn from the game's rng between 2 and 6
                    // seconds.
                    float duration = gardenLogicContext.Game.rng.Range(2.0f, 6.0f);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionWait(duration));
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionFindPath)
                {
                    AIActionFindPath actionFindPath = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                    // When the path crosses a connector, the unit is handed off and no reservation
                    // is kept.
                    if (AssignToConnectorDispatch(context, actionFindPath, unit) == true)
                    {
                        unitIds.RemoveAt(i);
                        continue;
                    }
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(actionFindPath.roomFrom, actionFindPath.roomTo, actionFindPath.path));
                }
                else
                {
                    // Any other last action has no step in this chain and is treated as an error.
                    throw new UnityException("[AIDispatchEatAtTable].OnUpdate10FPS failed to find valid handler for: " + unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType);
                }
                i++;
            }
        }

    }
}
