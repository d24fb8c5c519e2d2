/*
 * Moves a unit into another room, entering through the new room's door that links back to its
 * current room. When the unit is already in that room, it only marks the action done.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionSwitchToRoomController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionSwitchToRoom;

			long unitInstanceId = unit.instanceId;
			var currentRoom = context.game.GetRoomByUnit(unit);
			var newRoom = context.game.GetRoomByTemplateId(myAction.newRoomTemplateId);

			if (currentRoom == newRoom)
			{
				myAction.status = AIActionStatus.Done;
				return;
			}

			var currentRoomTemplate = currentRoom.templateId;
			var newRoomTemplate = Template.RoomData.GetRoomByTemplateId(myAction.newRoomTemplateId);
			// The entrance is picked by the current room's template. Example: leaving the kitchen
			// uses the new room's door placement paired with the kitchen.
			var entrancePlacementId = newRoomTemplate.GetDoorPlacementIdByRoomTemplateId(currentRoomTemplate);

			// The unit exits the old room before entering the new one.
			currentRoom.UnitExitRoom(unitInstanceId);
			newRoom.UnitEnterRoom(unit, entrancePlacementId);

			myAction.status = AIActionStatus.Done;
		}

	}
}
