/*
 * Creates a newly unlocked staff member through the AI. Unlocks not caused by the player create it
 * at once, while player unlocks run a coroutine on the view. That coroutine holds a tutorial lock
 * from start to end and plays the staff's dialog under input and pause locks when one exists. It
 * then creates the staff and raises a skin equipped event with the base skin. When the game is
 * initialized, it flies up the first supported bonus chest before syncing resource views for all
 * bonuses.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;
using UnityEngine;
using static Miraren.TravellersCafe.View.Tutorial.TutorialSubViewController;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventStaffUnlockedAIHandler : ModelEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var staffUnlockedEventData = eventData as ModelEventStaffUnlockedData;
            var staffUnitData = UnitData.GetUnitById(staffUnlockedEventData.staff.staffId) as StaffUnitData;
            // Non-player unlocks get no dialog, skin event, bonus fly-up or resource sync; the
            // staff is simply created in its spawn room and placement.
            if (!staffUnlockedEventData.isTriggeredByPlayer)
            {
                context.ai.CreateNewStaff(staffUnitData.spawnRoomId, staffUnitData.templateId,
                    staffUnitData.spawnPlacementId);
            }
            else
            {
                // ExecuteInternal returns nothing and cannot wait, so the waiting flow runs as a
                // coroutine on the view.
                context.view.StartCoroutine(CreateStaffWithDialog(context, staffUnlockedEventData.staff,
                    staffUnitData));
            }
        }

        private IEnumerator CreateStaffWithDialog(GameLogicContext context, Model.Staff staff, StaffUnitData staffUnitData)
        {
            var originalStaffCount = context.game.staffManager.staffs.Count;
            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var dialogSequence = DialogData.GetDialogSequence(staffUnitData.templateId, 1);
            // Incremented before any wait and decremented as the last step, so the tutorial stays
            // locked across the dialog, staff creation and fly-up.
            context.ai.tutorialAI.IncTutorialLock("StaffUnlockChat");

            if (dialogSequence != null)
            {
                while (MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.GetFrontOverlay() != null)
                {
                    yield return null;
                }

                // Record the original input lock state
                var originalInputLock = TutorialSubViewController.IsInputLocked();

                // Start the input lock to prevent player interaction during the dialog
                StartInputLock();

                // The pause lock is held only while the dialog runs, and it is released before the
                // input lock state is restored.
                context.ai.IncPauseLock("StaffUnlockChat");
                yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                    dialogSequence);
                context.ai.DecPauseLock("StaffUnlockChat");

                if (!originalInputLock)
                {
                    // End the input lock to allow player interaction if it was originally false
                    EndInputLock();
                }
            }

            // The staff is created after the dialog, or right away when no dialog sequence is
            // found.
            context.ai.CreateNewStaff(staffUnitData.spawnRoomId, staffUnitData.templateId,
                staffUnitData.spawnPlacementId);
            yield return null;

            // One frame after creation, the event reports null as the previous skin and the
            // staff's base skin as the new one. It is skipped when nothing subscribes.
            context.game.ModelEventSkinEquipped?.Invoke(EventDataPool.instance.GetModelEventSkinEquippedData(staffUnitData.templateId, null, StaffUtil.GetBaseSkinForStaff(staffUnitData.templateId)));

            if (context.game.isInitialized)
            {
                // Bonuses are read at the unlocked staff's current level; a null list skips both
                // the fly-up and the sync.
                var bonuses = staffUnitData.GetBonusAtLvl(staff.lvl);
                if (bonuses != null)
                {
                    var lootGainView = context.view.GetSubView<LootGainSubView>();

                    LootData.Chest flyUpChest = null;
                    // Only the first chest with fly-up support is animated; the rest are still
                    // synced below.
                    foreach (var chest in bonuses)
                    {
                        if (lootGainView.IsSupportFlyUpLootGain(chest))
                        {
                            flyUpChest = chest;
                            break;
                        }
                    }

                    if (flyUpChest != null)
                    {
                        // Need to wait unit create/update done
                        var roomsSubView = context.view.GetSubView<RoomsSubView>();
                        yield return null;
                        yield return null;
                        // Wait for rooms to stop scrolling
                        while (roomsSubView.roomScroller.isScrolling)
                        {
                            yield return null;
                        }

                        // Check staff 
                        var unit = context.game.GetUnitByTemplateId(staffUnitData.templateId);
                        var room = context.game.GetRoomByUnit(unit);
                        var roomView = roomsSubView.GetRoomViewByTemplateId(room.templateId);

                        // The start point is the unit's position in its room, converted to world
                        // space through that room's view and then multiplied by the main camera's
                        // worldToLocalMatrix.
                        var lootGainFromWorldPos = (Vector2) roomView.RoomToWorldPosition(unit.GetPos(context.game));
                        lootGainFromWorldPos = Camera.main.transform.worldToLocalMatrix * lootGainFromWorldPos;

                        var isFlyUpDone = false;
                        
                        lootGainView.PlayFlyUpLootGain(context.view, flyUpChest, null,
                            new LootGainSubView.FlyupOptions() {startWorldPos = lootGainFromWorldPos}, () =>
                            {
                                isFlyUpDone = true;
                            });

                        while (!isFlyUpDone)
                        {
                            yield return null;
                        }
                    }

                    ViewUtil.SyncAllResourceViewsByChests(context.game, context.view, bonuses);
                }
            }

            context.ai.tutorialAI.DecTutorialLock("StaffUnlockChat");
        }
    }
}
