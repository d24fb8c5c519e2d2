/*
 * Runs an ordering countdown on the unit's state and, when it ends, clears that state and marks
 * the target guest's wait-to-order state complete. That flag is what lets the guest's
 * AIActionWaitToOrder finish.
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
	public class AIActionOrdering : AIAction
	{
		public long targetGuestInstanceId;
		public float orderSec;
		public AIActionOrdering(long targetGuestInstanceId, float orderSec, long instanceId) : base(instanceId)
		{
			this.targetGuestInstanceId = targetGuestInstanceId;
			this.orderSec = orderSec;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			// The first update only installs the countdown, and later updates tick it down.
			if (!(unit.unitState is UnitStateOrdering))
			{
				unit.SetUnitState(new UnitStateOrdering()
				{
					secLeft = orderSec,
					originalSec = orderSec,
				});
			}
			else
			{
				UnitStateOrdering state = (UnitStateOrdering)unit.unitState;
				state.secLeft -= deltaTime;
				if (state.secLeft <= 0f)
				{
					state.secLeft = 0f;
					unit.SetUnitState(null);
					isCompleted = true;

					// The guest is looked up only once the countdown ends. A missing guest, or one
					// no longer waiting to order, gets no signal.
					Unit targetGuest = context.game.GetUnitsManager().Get(targetGuestInstanceId);

					if(targetGuest != null)
					{						
						if (targetGuest.unitState is UnitStateWaitToOrder)
						{
							UnitStateWaitToOrder waitToOrderState = (UnitStateWaitToOrder)targetGuest.unitState;
							waitToOrderState.isComplete = true;
						}
					}
				}
			}
		}
	}
}
