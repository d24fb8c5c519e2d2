/*
 * Unlocks a room when the player clicks its unlock button. The room must not already be unlocked,
 * and its template data must exist. The player must also meet both the room's unlock requirement
 * and its unlock costs before UnlockRoom is called. Each failed check logs an error and returns.
 */
using I2.Loc;


using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventUnlockRoomClickedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var evt = myEventData as ViewEventUnlockRoomClickedData;

			var coreGame = context.game;
			// The unlocked check comes first, so a repeated click on an open room stops here
			// before any data lookup.
			if (coreGame.IsRoomUnlocked(evt.roomTemplateId))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventUnlockRoomClickedAIHandler)}].{nameof(ExecuteInternal)} Room Already Unlocked: " + evt.roomTemplateId);
				return;
			}

			var roomData = RoomData.GetRoomByTemplateId(evt.roomTemplateId);
			if (roomData == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventUnlockRoomClickedAIHandler)}].{nameof(ExecuteInternal)} RoomData not round: " + evt.roomTemplateId);
				return;
			}

			// The requirement and the costs are checked separately, so the log shows which one
			// failed.
			if (!coreGame.IsHaveEnough(roomData.unlockRequirement))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventUnlockRoomClickedAIHandler)}].{nameof(ExecuteInternal)} Unlock Requirement Not Met: " + roomData.unlockRequirement);
				return;
			}

			if (!coreGame.IsHaveEnough(roomData.unlockCosts))
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventUnlockRoomClickedAIHandler)}].{nameof(ExecuteInternal)} Unlock Cost Not Met");
				return;
			}

			// This line is reached only after all four checks have passed.
			coreGame.UnlockRoom(evt.roomTemplateId);
		}
	}
}
