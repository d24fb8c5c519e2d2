/*
 * Puts the unit in a wait-to-order state and completes once that state's isComplete flag is set,
 * which AIActionOrdering does for its target guest.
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
	public class AIActionWaitToOrder : AIAction
	{
		public AIActionWaitToOrder(long instanceId) : base(instanceId)
		{
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{

			if (!(unit.unitState is UnitStateWaitToOrder))
			{
				unit.SetUnitState(new UnitStateWaitToOrder(-1f));
			}

			// The cast holds because the block above sets this state type whenever it is missing.
			if (((UnitStateWaitToOrder)unit.unitState).isComplete)
			{
				this.isCompleted = true;
			}
		}
	}
}
