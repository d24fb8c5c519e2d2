/*
 * Moves the unit straight to a room position in one update and completes, with no pathing or
 * smoothing.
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
	public class AIActionSnapTo : AIAction
	{
		public Vector2 roomTo;
		public AIActionSnapTo(Vector2 roomTo, long instanceId) : base(instanceId)
		{
			this.roomTo = roomTo;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			unit.MoveTo(roomTo);
			isCompleted = true;
		}
	}
}
