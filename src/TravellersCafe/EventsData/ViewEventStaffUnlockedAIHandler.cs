/*
 * Scrolls to the spawn room of a newly unlocked staff, found from its template id.
 */
using Miraren;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventStaffUnlockedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventStaffUnlockedData eventData = (ViewEventStaffUnlockedData)myEventData;

            SkyDebug.Log("[CoreGameAI].OnViewStaffUnlocked Staff template ID: $" + eventData.staffTemplateId);

            StaffUnitData unitData = UnitData.GetUnitById(eventData.staffTemplateId) as StaffUnitData;

            // A missing template, a template that is not staff, or one with no spawn room is
            // logged and ignored.
            if (unitData == null || unitData.spawnRoomId == null)
            {
                SkyDebug.LogWarning("[CoreGameAI].OnViewStaffUnlocked Invalid Staff template");
                return;
            }

            // Makes the staff's spawn room the current room.
            context.game.SetCurRoomId(unitData.spawnRoomId);
        }
    }
}
