/*
 * Shows a camp food request and waits for the player's answer. The first update sets a
 * food-request state and seats the unit in a decor slot. OnViewEventFoodRequestCompleted stores
 * the answer index on the action. The next update then finishes, clears the state and frees the
 * slot.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionFoodRequestController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionFoodRequest;

			// A negative userAnswerIndex means no answer yet, so the action must start below zero.
			// There is no timeout.
			if (myAction.userAnswerIndex >= 0)
			{
				myAction.status = AIActionStatus.Done;
				unit.SetUnitState(null);
				// decorSlotTemplateId is used both to find the room and to find the slot inside
				// it.
				context.game.GetRoomByDecorSlot(myAction.decorSlotTemplateId).GetCoreGame()
					.decorSlotsManager.GetDecorSlotById(myAction.decorSlotTemplateId)
					.SetChildUnit(null);

				return;
			}

			if (unit.unitState == null || !(unit.unitState is UnitStateCampFoodRequest))
			{
				unit.SetUnitState(new UnitStateCampFoodRequest
				{
					foodRequest = myAction.foodRequest
				});
				
				context.game.GetRoomByDecorSlot(myAction.decorSlotTemplateId).GetCoreGame()
					.decorSlotsManager.GetDecorSlotById(myAction.decorSlotTemplateId)
					.SetChildUnit(unit);

				return;
			}
		}

        override public void OnViewEventUnitClicked(AIAction action, ViewEventUnitClickedData eventData)
        {
			UnitStateCampFoodRequest foodRequestState = eventData.unit.unitState as UnitStateCampFoodRequest;
			if (foodRequestState == null)
			{
				return;
			}
		}

		override public void OnViewEventFoodRequestCompleted(AIAction action, ViewEventFoodRequestCompletedData eventData)
		{
			var myAction = action as AIActionFoodRequest;
			// Only records the answer. Completion happens on the next OnUpdate.
			myAction.userAnswerIndex = eventData.givenAnswerIndex;
		}
	}
}
