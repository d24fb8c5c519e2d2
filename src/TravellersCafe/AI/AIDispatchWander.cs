/*
 * Sends units to random points inside one room's wander or special-drop area, lets them wait 4 to
 * 8 seconds there, and then passes them to the next dispatcher. Units are taken only while fewer
 * than seven are held and the room is unlocked; the unlock flag is refreshed each tick and starts
 * out false. Candidate points are walkable A* grid nodes whose positions fall inside one of this
 * room's own colliders on the mode's physics layer. They are computed on first use and cached for
 * the life of the instance.
 */
using FullSerializer;
using Pathfinding;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    // Moves units to random eligible points of a room and lets them wait there
    [fsObject(MemberSerialization = fsMemberSerialization.OptOut)]
    public class AIDispatchWander : AIDispatchBase {
        public const string LAYER_NAME_WANDER = "AIWander";
        public const string LAYER_NAME_SPECIAL_DROPS = "SpecialDrops";

        public string roomTemplateId { get; private set; }

        bool isRoomUnlocked = false;
        List<GridNode> eligibleNodes = null;

        /// <summary>
        /// Chooses between the wander layer and area and the special-drops layer and area.
        /// </summary>
        bool isWanderMode;
        
        public const int MAX_WANDER_UNITS = 7;
        private AIDispatchWander() : base(null, null) {
        }
        public AIDispatchWander(string dispatcherId, string roomTemplateId, bool isWanderMode, AIDispatch next) : base(dispatcherId, next) {
            this.roomTemplateId = roomTemplateId;
            this.isWanderMode = isWanderMode;
        }

        /// <summary>
        /// Full at seven units, or whenever the last tick found the room locked.
        /// </summary>
        public override bool IsMaxCapacity(GameLogicContext context) {
            return unitIds.Count >= MAX_WANDER_UNITS || !isRoomUnlocked;
        }

        public override bool IsCanAccept(AIUnit aiUnit) {
            return base.IsCanAccept(aiUnit) && unitIds.Count < MAX_WANDER_UNITS && isRoomUnlocked;
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime) {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            CoreGameView view = context.view;

            isRoomUnlocked = game.IsRoomUnlocked(roomTemplateId);

            for (int i = 0; i < unitIds.Count; i++) {
                long instanceId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(instanceId);
                Room room = game.GetRoomByUnit(unit);

                AIUnit aiUnit = ai.GetAIUnit(instanceId);
                // A unit with no actions gets one walk to a random eligible node followed by a 4
                // to 8 second wait.
                if (!aiUnit.IsHaveActions()) {
                    GridNode dropEligibleNode = GetRandomEligibleNode(context.view, context.game);

                    RoomView roomView = view.GetSubView<RoomsSubView>()?.GetRoomViewByUnit(unit);
                    
                    aiUnit.AddAiAction(GenerateMoveActions(
                        roomView.RoomToWorldPosition(unit.pos),
                        (Vector3)dropEligibleNode.position, 
                        unit.GetMoveSpeed(), view));
                    aiUnit.AddAiAction(new AIActionWait(game.Random.Range(4f, 8f), true));
                    continue;
                }

                // Once the walk and wait finish, the unit is marked done for this dispatcher,
                // removed in place with i stepped back, and handed to the next dispatcher.
                if (aiUnit.IsActionsCompleted()) {
                    aiUnit.OnDispatcherDone(dispatcherId);
                    unitIds.RemoveAt(i);
                    i--;
                    nextDispatcher.AcceptUnit(context, aiUnit);
                    continue;
                }
            }
        }

        public GridNode GetRandomEligibleNode(CoreGameView view, CoreGame game) {
            InitEligibleNodes(view.GetRoomViewByRoomId(roomTemplateId));
            // Picks a node with Range(0, count) from the cached list.
            return eligibleNodes[game.Random.Range(0, eligibleNodes.Count)];
        }
        private void InitEligibleNodes(RoomView roomView) {
            // Once the cache is built, the passed room view is ignored on later calls.
            bool skipCalculation = eligibleNodes != null;
            if (skipCalculation) {
                return;
            }
            eligibleNodes = new List<GridNode>();

            GridGraph unwalkableGraph = AstarPath.active.data.gridGraph;
            List<Collider2D> hitCols = new List<Collider2D>();

            string checkLayer = isWanderMode ? LAYER_NAME_WANDER : LAYER_NAME_SPECIAL_DROPS;
            ContactFilter2D filter = new ContactFilter2D() {
                layerMask = LayerMask.GetMask(checkLayer),
                useLayerMask = true,
            };

            Collider2D[] myCols = isWanderMode ? roomView.wanderArea : roomView.specialDropsArea;

            // Scans every node of the active grid graph, skipping unwalkable ones.
            foreach (GridNode n in unwalkableGraph.nodes) {
                if (!n.Walkable) {
                    continue;
                }
                Physics2D.OverlapPoint((Vector3)n.position, filter, hitCols);
                // A node counts only if something it overlaps on the layer is one of this room's
                // colliders, so areas of other rooms on the same layer are left out.
                if (IsHit(myCols, hitCols)) {
                    eligibleNodes.Add(n);
                }
            }
        }
        /// <summary>
        /// True if any overlapped collider is the same object as one of this room's colliders.
        /// </summary>
        private bool IsHit(Collider2D[] myColliders, List<Collider2D> hitColliders) {
            foreach (Collider2D hitCol in hitColliders) {
                foreach (Collider2D myCol in myColliders) {
                    if (hitCol != myCol) {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
