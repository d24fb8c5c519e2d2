/*
 * Applies the unit state stored on the action, which may be null, and finishes in one update.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionUnitStateController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionUnitState;

			unit.SetUnitState(myAction.unitState);

			myAction.status = AIActionStatus.Done;
		}
	}
}
