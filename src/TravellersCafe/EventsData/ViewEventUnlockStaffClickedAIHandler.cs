/*
 * Unlocks a staff member after validating the template, switches to its spawn room and clears
 * overlays, all under a tutorial lock.
 */
using Miraren;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventUnlockStaffClickedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventUnlockStaffClickedData eventData = (ViewEventUnlockStaffClickedData)myEventData;

            SkyDebug.Log("[CoreGameAI].OnViewEventUnlockStaffClicked Staff template ID: $" + eventData.staffId);

            StaffUnitData unitData = UnitData.GetUnitById(eventData.staffId) as StaffUnitData;

            // Same validation as the unlocked handler: the template must be staff and have a spawn
            // room.
            if (unitData == null || unitData.spawnRoomId == null)
            {
                SkyDebug.LogWarning("[CoreGameAI].OnViewEventUnlockStaffClicked Invalid Staff template");
                return;
            }

            // Run as a coroutine so the tutorial lock can stay held for a frame after the unlock.
            context.view.StartCoroutine(UnlockDialog(context, unitData));
        }

        private IEnumerator UnlockDialog(GameLogicContext context, StaffUnitData unitData)
        {
            // Held so tutorials do not start during the unlock and room switch.
            context.ai.tutorialAI.IncTutorialLock("StaffUnlock");

            context.game.UnlockStaff(unitData.templateId, true, true);
            context.game.SetCurRoomId(unitData.spawnRoomId);

            // Removes every open overlay so the new staff's room is visible.
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();

            // Waits one frame before releasing the lock, so the unlock's effects settle first.
            yield return null;
            context.ai.tutorialAI.DecTutorialLock("StaffUnlock");
        }
    }
}
