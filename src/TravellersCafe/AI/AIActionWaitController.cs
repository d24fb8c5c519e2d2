/*
 * Counts down sec by deltaTime and finishes at zero or below. When isApplyUnitState is set, it
 * also shows a wait state while counting and clears it at the end.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionWaitController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionWait;

			if (myAction.sec > 0 && myAction.isApplyUnitState && !(unit.unitState is Model.UnitStateWait))
			{
				// The end time subtracts this tick's delta, since it is taken off below. Example:
				// Time.time 10, sec 2, delta 0.1 gives end 11.9.
				unit.SetUnitState(new Model.UnitStateWait(Time.time, Time.time + myAction.sec - deltaTime));
			}

			// A negative sec waits forever. A sec of 0 finishes on the first update without a wait
			// state.
			if (myAction.sec < 0)
			{
				return;
			}

			myAction.sec -= deltaTime;

			if (myAction.sec <= 0)
			{
				myAction.status = AIActionStatus.Done;

				// The state is cleared only if it is still a wait state.
				if (myAction.isApplyUnitState && unit.unitState is Model.UnitStateWait)
				{
					unit.SetUnitState(null);
				}
			}
		}
	}
}
