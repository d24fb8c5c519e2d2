/*
 * Makes a unit follow its owner unit by easing its position toward the owner's each update. It
 * ends once the owner has stood still long enough and the unit has settled on walkable ground. A
 * stillness timer for the owner is kept across updates, and a short fly timer decides when the
 * unit switches into or out of a flying move state, with matching connector view transitions.
 * OnUpdate does the stop check and the smoothing, then OnUpdateHandleMoveState reconciles the move
 * state with the ground under the unit.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionTrackUnit : AIAction
    {
        public long ownerUnitId;
        /* Owner Status */
        public float stoppedSec { get; private set; }
        /// <summary>
        /// Last owner position that counted as movement. It is replaced only when the owner moves
        /// far enough, so small steps add up against it.
        /// </summary>
        private Vector2 ownerPrevPos = Vector2.zero;
        /// <summary>
        /// Time the owner has stayed within the movement threshold of ownerPrevPos.
        /// </summary>
        private float ownerStoppedSec = 0.00f;
        private List<Vector2> ownerTrackedPos = new List<Vector2>();
        
        /* Owner's target pos */
        public Vector2 ownerTgtPos;

        public float duration { get; private set; }

        /* Unit Tracking */
        public Vector2 tgtRestPos = Vector2.zero;
        /// <summary>
        /// SmoothDamp's running velocity, carried between updates so the motion eases; it is zeroed
        /// while the unit is close enough to the owner.
        /// </summary>
        private Vector2 velocity = Vector2.zero;
        
        /// <summary>
        /// Grace time since the unit was last off walkable ground: it is set to 0.3 while off it
        /// and counts down to zero once back on.
        /// </summary>
        public float flyingSecLeft { get; private set; }

        public AIActionTrackUnit(
            long ownerUnitId, 
            Vector2 startingOwnerPos,
            Vector2 startingRestPos,
            long instanceId) : base(instanceId)
        {
            this.ownerUnitId = ownerUnitId;
            ownerTrackedPos.Clear();
            ownerTrackedPos.Add(startingRestPos);
            ownerTrackedPos.Add(startingOwnerPos);
        }

        public override void OnUpdate(
            LogicContext context, 
            float deltaTime, 
            Model.Unit unit)
        {
            var gContext = context as GardenLogicContext;
            var owner = gContext.Game.GetUnit(ownerUnitId);
            if (owner == null)
            {
                this.isCompleted = true;
                return;
            }

            float ownerSqrDistance = (owner.pos - unit.pos).sqrMagnitude;
            // Squared distance, so 0.5 means about 0.71 units; inside that, the unit stops moving
            // toward the owner.
            bool tooClose = ownerSqrDistance <= 0.5f;
            // A squared threshold of 0.01 means only movement over 0.1 units resets the stillness
            // timer. For example, an owner creeping 0.05 per update resets it every third update,
            // since ownerPrevPos is not updated in between.
            if ((owner.pos - ownerPrevPos).sqrMagnitude > 0.01f)
            {
                ownerPrevPos = owner.pos;
                ownerStoppedSec = 0.00f;
            }
            else
            {
                ownerStoppedSec += deltaTime;
            }

            // Completes only when all three hold: the owner has been still for over 0.25, the unit
            // has no move state, and its nearest graph node is walkable. So the action never ends
            // while the unit is flying.
            if (ownerStoppedSec > 0.25f && unit.moveState == null && IsOnWalkableNode(gContext, unit))
            {
                isCompleted = true;
                return;
            }
            
            if (tooClose)
            {
                velocity = Vector2.zero;
            }
            else
            {
                float smoothTime = 0.50f;
                // Between the stop radius and a squared distance of 0.6, the smoothing time
                // doubles to 1, slowing the approach just before it halts.
                if (ownerSqrDistance <= 0.6f)
                {
                    smoothTime = 1f;
                }

                Vector2 newPos = Vector2.SmoothDamp(unit.pos, owner.pos, ref velocity, smoothTime);
                // MoveTo is skipped when SmoothDamp returns the same position.
                if ((newPos - unit.pos).sqrMagnitude > 0f)
                    unit.MoveTo(newPos);
            }
            
            // Runs on every update that did not complete, including ones where the unit did not
            // move.
            OnUpdateHandleMoveState(gContext, unit, owner);
        }
        
        /// <summary>
        /// Converts the room-space position to world space and asks the active A* graph for its
        /// nearest node, so a point off the graph reports the walkability of the closest node.
        /// </summary>
        private bool IsOnWalkableNode(GardenLogicContext gContext, Unit unit)
        {
            GardenSubView gardenSubView = gContext.View.GetSubView<GardenSubView>();
            GardenView gardenView = gardenSubView.GardenView as GardenView;
            Vector3 unit_pos = gardenView.RoomToWorldPosition(unit.pos);
            return AstarPath.active.GetNearest(unit_pos).node.Walkable;
        }

        private void OnUpdateWander(
            GardenLogicContext gContext, 
            Unit unit, 
            Unit owner,
            float deltaTime)
        {
            if (tgtRestPos == Vector2.zero)
            {
                AIActionFaceDirection faceDirAction =
                    owner.ai.GetAIActionOfType(typeof(AIActionFaceDirection).Name) as AIActionFaceDirection;
                bool isPetLeft = false;
                if (faceDirAction != null)
                {
                    isPetLeft = faceDirAction.isLeft;
                }

                tgtRestPos =
                    gContext.Ai.aiDispatchCore.aiDispatchPets.GetRandomNearbyWalkablePos(gContext, owner.pos, isPetLeft);
            }

            float smoothTime = 0.25f;
            Vector2 newCalmPos = Vector2.SmoothDamp(unit.pos, tgtRestPos, ref velocity, smoothTime);

            // if pet should move, give new move commands
            if ((newCalmPos - unit.pos).sqrMagnitude > 0f)
            {
                this.stoppedSec = 0f;
                unit.MoveTo(newCalmPos);
            }
            else
            {
                this.stoppedSec += deltaTime;
                if (this.stoppedSec > 2f)
                {
                    tgtRestPos = Vector2.zero;
                    this.velocity = Vector2.zero;
                }
            }
        }

        private void OnUpdateHandleMoveState(GardenLogicContext gContext, Unit unit, Unit ownerUnit)
        {
            GardenSubView gardenSubView = gContext.View.GetSubView<GardenSubView>();
            GardenView gardenView = gardenSubView.GardenView as GardenView;
            Vector3 unit_pos = gardenView.RoomToWorldPosition(unit.pos);
            var petOnWalkableNode = AstarPath.active.GetNearest(unit_pos).node.Walkable;
            if (petOnWalkableNode)
            {
                // Counts down and clamps at zero while on walkable ground. Any update off the
                // ground refills it to 0.3, so the unit must stay grounded through the whole 0.3
                // before it lands.
                flyingSecLeft -= Time.deltaTime;
                flyingSecLeft = Mathf.Max(flyingSecLeft, 0f);
            }
            else
            {
                flyingSecLeft = 0.3f;
            }

            // Landing: a unit still in a move state after the grace time leaves the connector view
            // with the owner's sort order, then its move state is cleared. The sort order comes
            // from the owner view's first non-null sorting group, or is 0 if there is none.
            if (unit.moveState != null && flyingSecLeft <= 0f)
            {
                var unitsSubView = gContext.view.GetSubView<UnitsSubView>();
                UnitView unitView = unitsSubView.GetUnitView(unit.instanceId);
                UnitView ownerView = unitsSubView.GetUnitView(ownerUnit.instanceId);
                int currentSortOrder = 0;
                SortingGroup sortingGroup = ownerView.sortingGroups.FirstOrDefault(grp => grp != null);
                if (sortingGroup != null)
                {
                    currentSortOrder = sortingGroup.sortingOrder;
                }
                
                UnitViewExt.OnExitConnectorWithSortOrder(gContext.Game, gContext.View, unitView, currentSortOrder);
                
                unit.SetMoveState(null);
            }
            else if (unit.moveState == null &&
                     flyingSecLeft > 0f)
            {
                // Take-off: a unit with no move state that was recently off walkable ground enters
                // the connector view and gets a fly move state, which the landing branch later
                // removes.
                var unitsSubView = gContext.view.GetSubView<UnitsSubView>();
                UnitView unitView = unitsSubView.GetUnitView(unit.instanceId);
                UnitView ownerView = unitsSubView.GetUnitView(ownerUnit.instanceId);
                
                UnitViewExt.OnEnterConnector (gContext.Game, gContext.View, unitView, -1, -1);
                unit.SetMoveState(new MoveStateFly(0, 0));
            }
        }
    }
}
