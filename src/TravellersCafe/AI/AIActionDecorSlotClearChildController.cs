/*
 * Clears the child unit of a decor slot and finishes in the same update.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionDecorSlotClearChildController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionDecorSlotClearChild;

			var slot = context.game.GetDecorSlot(myAction.decorSlotId);
			slot.SetChildUnit(null);
			action.status = AIActionStatus.Done;
		}
	}
}
