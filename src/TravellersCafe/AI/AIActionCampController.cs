/*
 * Runs a unit through a timed camping action. On the first update, or whenever the unit is in any
 * other state, it attaches a camping view component, gives the unit a camping state that ends at
 * the action's endAt, and seats it in the action's decor slot. On later updates, once server time
 * reaches endAt, it clears the state, empties the slot and marks the action ended.
 */
namespace Miraren.TravellersCafe.AI {
	public class AIActionCampController: AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Miraren.TravellersCafe.Model.Unit unit){
			var AIData = action as AIActionCamp;
					
			if (unit.unitState == null || unit.unitState is Miraren.TravellersCafe.Model.UnitStateCamping == false)
			{
				var unitView = context.view.GetUnitView(unit.GetInstanceId()); 
				unitView.CreateOrGetUnitViewComp<Miraren.TravellersCafe.View.UnitViewCompCamping>(context.game, context.view);
				
				Miraren.TravellersCafe.Model.UnitStateCamping campingUnitState = new Miraren.TravellersCafe.Model.UnitStateCamping();
				campingUnitState.endAt = AIData.endAt;

				unit.SetUnitState(campingUnitState);

				var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);
				var decorSlot = context.game.decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
				decorSlot.SetChildUnit(unit);
			}
			else
			{
				// The check uses UTC server time, so the action ends on the first update at or
				// after endAt rather than exactly at it.
				if (AIData.endAt <= ServerTimeSubManager.serverTimeUtc)
				{
					unit.SetUnitState(null);
					var decorSlotRoom = context.game.GetRoomByDecorSlot(AIData.decorSlotTemplateId);

                    var decorSlot = context.game.decorSlotsManager.GetDecorSlotById(AIData.decorSlotTemplateId);
					decorSlot.SetChildUnit(null);
					AIData.status = AIActionStatus.Ended;
				}
			}
		}
	}
}
