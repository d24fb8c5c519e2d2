/*
 * Holds a camp visitor at its decor slot until the player clicks it to pay. The first update, or
 * any update where the unit is in another state, sets the wait-to-pay state and seats the unit in
 * the slot. Once a clickable state reports a click, the action ends, the state and slot are
 * cleared, and one paid visitor is counted in the play stats.
 */
namespace Miraren.TravellersCafe.AI
{
	public class AIActionCampWaitToPayController: AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Miraren.TravellersCafe.Model.Unit unit){
			var AIData = action as AIActionCampWaitToPay;
			
			if (unit.unitState == null || unit.unitState is Miraren.TravellersCafe.Model.UnitStateCampWaitToPay == false)
			{
				unit.SetUnitState(new Miraren.TravellersCafe.Model.UnitStateCampWaitToPay());

				var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);
				var decorSlot = decorSlotRoom.GetCoreGame.Invoke().decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
				decorSlot.SetChildUnit(unit);
			}
			else
			{
				if (unit.unitState is Miraren.TravellersCafe.Model.UnitStateClickable clickableUnitState)
				{
					if (clickableUnitState.isClicked)
					{
						AIData.status = AIActionStatus.Ended;
						unit.SetUnitState(null);
						var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);
						var decorSlot = decorSlotRoom.GetCoreGame.Invoke().decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
						decorSlot.SetChildUnit(null);
						// The stat is recorded with "Camp" as its source, which tells these
						// payments apart from other sources of the same stat.
						context.game.ModifyPlayStats(Model.PlayStats.ExpireVisitorPaid, 1L, "Camp");
					}
				}
			}
		}
	}
}
