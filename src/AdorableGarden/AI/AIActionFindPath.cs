/*
 * Asks the Seeker on the unit's view for a path to roomTo, and does this once. The path comes back
 * through a callback, so later updates check for it and complete the action once it is set. If the
 * unit already stands at both roomFrom and roomTo, the action completes with a null path.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionFindPath : AIAction
    {
        public Vector2 roomFrom;
        public Vector2 roomTo;
        public float speed;
        bool isPathRequested;
        public Path path;
        
        public AIActionFindPath(Vector2 roomFrom, Vector2 roomTo, long instanceId) : base(instanceId)
        {
            this.roomFrom = roomFrom;
            this.roomTo = roomTo;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Model.Unit unit)
        {
            if (isCompleted)
            {
                return;
            }
            // The callback may have set the path after the previous update, so this finishes
            // before any other work is done.
            if (path != null)
            {
                isCompleted = true;
                return;
            }
            var pathfindingInterpolator = unit.ai.pathfindingInterpolator;
            var roomView = context.view.GetSubView<RoomSubView>().GetRoomView();
            // Both distances must be within 0.1, since 0.1 squared is 0.01. The unit has to be at
            // the start and at the target at the same time.
            if ((unit.pos - roomFrom).sqrMagnitude <= 0.01f && (unit.pos - roomTo).sqrMagnitude <= 0.01f)
            {
                path = null;
                isCompleted = true;
                return;
            }
            if (!isPathRequested)
            {
                var seeker = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId).GetComponent<Pathfinding.Seeker>();
                var tmplUnit = UnitTemplate.GetUnitById(unit.templateId);
                // Every branch below overwrites this starting value. The result is used as the
                // Seeker's tag bitmask, so 3 allows tags 0 and 1, and 5 allows tags 0 and 2.
                uint tag = uint.MaxValue;
                if (tmplUnit is StaffUnitTemplate)
                {
                    tag = 3;
                }
                else if (tmplUnit is AvatarUnitTemplate || tmplUnit is PetUnitTemplate)
                {
                    tag = 5;
                }
                else
                {
                    tag = 3;
                }
                seeker.traversableTags = (int)tag;

                // The search starts from the unit's current position, not from roomFrom.
                Vector2 worldFrom = roomView.RoomToWorldPosition(unit.pos);
                Vector2 worldTo = roomView.RoomToWorldPosition(roomTo);

                seeker.StartPath(worldFrom, worldTo, (p) =>
                {
                    // Flying units ignore the computed path and get a straight path with two
                    // points, from worldFrom to worldTo.
                    if (tmplUnit.IsCanUnitFly())
                    {
                        path = ABPath.FakePath(new System.Collections.Generic.List<Vector3> { worldFrom, worldTo }, null);
                        return;
                    }
                    
                    this.path = p;
                });
                // Clears the interpolator's old path while the new request is pending.
                pathfindingInterpolator.SetPath(null);
                isPathRequested = true;
            }
            if (this.path != null)
            {
                isCompleted = true;
            }
        }
    }
}
