/*
 * Seats the unit stored on the action, which need not be the updating unit, in a decor slot and
 * finishes.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionUsingDecorController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionUsingDecor;

			var decorSlot = context.game.GetDecorSlot(myAction.decorSlotId);
			decorSlot.SetChildUnit(myAction.unit);

			myAction.status = AIActionStatus.Done;
        }
	}
}
