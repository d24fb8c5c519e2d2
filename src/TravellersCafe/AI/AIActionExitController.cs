/*
 * Removes the unit from the game and marks the action done, all in one update.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionExitController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionExit;

			var room = context.game.GetRoomByUnit(unit);
			
			context.game.RemoveUnit(unit);
			myAction.status = AIActionStatus.Done;
		}
	}

}
