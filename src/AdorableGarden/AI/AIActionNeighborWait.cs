/*
 * Keeps the unit in the neighbor-wait state for a set time, then clears the state and completes; a
 * negative duration leaves it waiting forever.
 */
using UnityEngine;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;


namespace Miraren.AdorableGarden.AI
{
	public class AIActionNeighborWait : AIAction
	{
		public float duration;

		public AIActionNeighborWait(float duration, long instanceId) : base(instanceId)
		{
			this.duration = duration;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			// The state is reapplied on any update where something else replaced it.
			if (unit.unitState == null || !(unit.unitState is UnitStateNeighborWait))
			{
				unit.SetUnitState(new UnitStateNeighborWait());
			}

			if (duration < 0f)
			{
				return;
			}

			duration -= deltaTime;
			if (duration <= 0f)
			{
				isCompleted = true;
				unit.SetUnitState(null);
			}
		}
	}
}
