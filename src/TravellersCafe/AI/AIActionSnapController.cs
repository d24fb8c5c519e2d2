/*
 * Sets the unit straight to roomTo and finishes in one update.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionSnapController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionSnap;

			unit.UpdatePos(myAction.roomTo);
			action.status = AIActionStatus.Done;
		}

	}
}
