/*
 * Ends a unit's pass through a connector in a single update. It passes the from and to floor
 * indices to the unit's view, clears the unit's move state, and then marks the action complete.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionExitConnector : AIAction
    {
        private int fromFloorIndex = -1;
        private int toFloorIndex = -1;

        public AIActionExitConnector(long instanceId, int fromFloorIndex, int toFloorIndex) : base(instanceId)
        {
            this.toFloorIndex = toFloorIndex;
            this.fromFloorIndex = fromFloorIndex;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Model.Unit unit)
        {
            var view = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);
            view.OnExitConnector(context.game, context.view, fromFloorIndex, toFloorIndex);
            // This runs after the view call, so the view still sees the unit's move state when it
            // handles the exit.
            unit.SetMoveState(null);
            isCompleted = true;
        }
    }
}
