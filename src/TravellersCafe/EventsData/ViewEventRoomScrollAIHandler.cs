/*
 * Changes the current room in the direction the view scrolled. It searches sideRooms, then
 * sideRoomsToScroll, for an entry whose direction matches, and switches to the first match. With
 * no match the current room stays the same.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;

using I2.Loc;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventRoomScrollAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var evt = myEventData as ViewEventRoomScrollData;
			var curRoomData = RoomData.GetRoomByTemplateId(context.game.CurRoomId);
			string newRoomId = null;

			if (curRoomData.sideRooms != null)
			{
				for (int i = 0; i < curRoomData.sideRooms.Length; i++)
				{
					if (curRoomData.sideRooms[i].roomDir != evt.dir)
					{
						continue;
					}

					newRoomId = curRoomData.sideRooms[i].roomTemplateId;
					break;
				}
			}

			// sideRoomsToScroll is searched only when sideRooms gave no room, so sideRooms wins
			// when both lists hold the direction.
			if (string.IsNullOrEmpty(newRoomId) && curRoomData.sideRoomsToScroll != null)
			{
				for (int i = 0; i < curRoomData.sideRoomsToScroll.Length; i++)
				{
					if (curRoomData.sideRoomsToScroll[i].roomDir != evt.dir)
					{
						continue;
					}

					newRoomId = curRoomData.sideRoomsToScroll[i].roomTemplateId;
					break;
				}
			}

			// An empty template id is treated the same as no match.
			if (!string.IsNullOrEmpty(newRoomId))
			{
				context.game.SetCurRoomId(newRoomId);
			}
		}
	}
}
