/*
 * Holds a camp visitor at a tent until the player clicks it. The first update, or any update where
 * the unit is in another state, sets a wait-at-tent state and seats the unit in the action's decor
 * slot, which is found through the slot's room. A later update that sees a clickable state flagged
 * as clicked ends the action, clears the state and the slot, and adds one to the visitor-entered
 * play stat.
 */
namespace Miraren.TravellersCafe.AI
{
	public class AIActionCampWaitToEnterController: AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Miraren.TravellersCafe.Model.Unit unit){
			var AIData = action as AIActionCampWaitToEnter;
			
			if (unit.unitState == null || unit.unitState is Miraren.TravellersCafe.Model.UnitStateCampWaitAtTent == false)
			{
				unit.SetUnitState(new Miraren.TravellersCafe.Model.UnitStateCampWaitAtTent());

				var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);
				var decorSlot = decorSlotRoom.GetCoreGame.Invoke().decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
				decorSlot.SetChildUnit(unit);
			}
			else 
			{
				// Only a state deriving from UnitStateClickable carries the click flag; with any
				// other state the visitor keeps waiting.
				if (unit.unitState is Miraren.TravellersCafe.Model.UnitStateClickable clickableUnitState)
				{
					if (clickableUnitState.isClicked)
					{
						AIData.status = AIActionStatus.Ended;
						unit.SetUnitState(null);
						var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);
						var decorSlot = decorSlotRoom.GetCoreGame.Invoke().decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
						decorSlot.SetChildUnit(null);
						// Adds exactly one to this stat per visitor, because the action is ended
						// in the same step and is not updated again.
						context.game.ModifyPlayStats(Model.PlayStats.VisitCampVisitorEntered, 1L, "AIActionCampWaitToEnterController");
					}
				}
			}
		}
	}
	
}
