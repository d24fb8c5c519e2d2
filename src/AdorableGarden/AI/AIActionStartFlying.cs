/*
 * Starts a flight between two floor indices in one update. The unit's view is told it entered a
 * connector, and then the unit gets a flying move state for the same floor pair.
 * AIActionStopFlying undoes both later.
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
	public class AIActionStartFlying : AIAction
	{
		private int fromFloorIndex = -1;
		private int toFloorIndex = -1;
		public AIActionStartFlying(long instanceId, int fromFloorIndex, int toFloorIndex) : base(instanceId)
		{
			this.toFloorIndex = toFloorIndex;
			this.fromFloorIndex = fromFloorIndex;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			UnitView unitView = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);
			unitView.OnEnterConnector(context.game, context.view, fromFloorIndex, toFloorIndex);

			var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
			// The move state receives the same floor pair as the view.
			MoveState moveState = new MoveStateFly(fromFloorIndex, toFloorIndex);
			unit.SetMoveState(moveState);

			this.isCompleted = true;
		}
	}
}
