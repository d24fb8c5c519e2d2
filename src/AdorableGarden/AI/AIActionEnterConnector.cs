/*
 * Starts a unit's move between two floors through a connector: it tells the unit's view about the
 * entry, then picks a movement state from the unit's template and completes in the same tick.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionEnterConnector : AIAction
    {
        public int fromFloorIndex { get; private set; } = -1;
        public int toFloorIndex { get; private set; } = -1;
        
        public AIActionEnterConnector(long instanceId, int fromFloorIndex, int toFloorIndex) : base(instanceId)
        {
            this.toFloorIndex = toFloorIndex;
            this.fromFloorIndex = fromFloorIndex;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            var unitView = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);
            unitView.OnEnterConnector(context.game, context.view, fromFloorIndex, toFloorIndex);
            // Avatar unit templates fly between floors; every other template climbs a ladder with
            // the same from and to indices.
            if (UnitTemplate.GetUnitById(unit.templateId) is AvatarUnitTemplate)
            {
                unit.SetMoveState(new MoveStateFly(fromFloorIndex, toFloorIndex));
            }
            else
            {
                unit.SetMoveState(new MoveStateClimbLadder(fromFloorIndex, toFloorIndex));
            }

            isCompleted = true;
        }
    }
}
