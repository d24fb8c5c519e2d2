/*
 * Ends a flight between two floor indices in one update. The unit's view is told it left the
 * connector, and then the move state is cleared.
 */
using UnityEngine;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;


namespace Miraren.AdorableGarden.AI
{
	public class AIActionStopFlying : AIAction
	{
		private int fromFloorIndex = -1;
		private int toFloorIndex = -1;
		public AIActionStopFlying(long instanceId, int fromFloorIndex, int toFloorIndex) : base(instanceId)
		{
			this.toFloorIndex = toFloorIndex;
			this.fromFloorIndex = fromFloorIndex;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			UnitView unitView = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);

			unitView.OnExitConnector(context.game, context.view, fromFloorIndex, toFloorIndex);

			// A null move state ends the flying state that AIActionStartFlying set.
			unit.SetMoveState(null);

			this.isCompleted = true;
		}
	}
}
