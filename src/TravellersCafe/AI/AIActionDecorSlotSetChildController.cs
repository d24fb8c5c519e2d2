/*
 * Makes the updating unit the child of a decor slot and finishes in the same update.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionDecorSlotSetChildController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionDecorSlotSetChild;

			var slot = context.game.GetDecorSlot(myAction.decorSlotId);
			slot.SetChildUnit(unit);
			action.status = AIActionStatus.Done;
		}
	}
}
