/*
 * Runs a cooking step in two phases. The first update puts the unit into a cooking state and
 * returns without spending time. Later updates count sec down by deltaTime and, at zero, serve the
 * guest, finish the action and clear the state.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionCookController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionCook;

			// If another state replaces the cooking state midway, it is rebuilt from the remaining
			// sec.
			if (unit.unitState == null || !(unit.unitState is UnitStateCafeCooking))
			{
				InitCookState(unit, myAction);
				return;
			}

			if (myAction.sec < 0)
			{
				throw new UnityException("Expected AIActionCook time to be >= 0");
			}

			// Example: sec 3 with 0.5 s updates finishes on the sixth counting update.
			myAction.sec -= deltaTime;

			if (myAction.sec <= 0)
			{
				context.game.ServedGuest(unit);
				myAction.status = AIActionStatus.Done;
				unit.SetUnitState(null);
			}
		}

		private void InitCookState(Model.Unit unit, AIActionCook aiAction)
		{
			unit.SetUnitState(new UnitStateCafeCooking
			{
				recipeId = aiAction.recipeId,
				start = ServerTimeSubManager.serverTimeUtc,
				end = ServerTimeSubManager.serverTimeUtc.AddSeconds(aiAction.sec),
				isDone = false
			});
		}
	}
}
