/*
 * Drives a guided task that asks the player to hire one staff member. Every 10 FPS tick checks
 * whether the staff manager holds the task's staff id, and reports progress 1 once it does. The
 * description and icon come from the staff's unit data and its spawn room. The guide coroutine
 * runs in two stages: an arrow on the HUD staff button until the staff manage overlay comes to the
 * front, then an arrow on that staff's cell until the player acts. Each stage gives up after about
 * 10 seconds.
 */
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public class GuidedTaskHireStaffController : GuidedTaskController
    {
        public override void OnUpdate10FPS(GuidedTask guidedTask, GameLogicContext context)
        {
            if (IsComplete(guidedTask, context.game))
                return;

            var hireStaffTask = (GuidedTaskHireStaff)guidedTask;
            // A non-null result from the staff manager counts as hired; there are no partial
            // steps, so progress jumps straight to 1.
            if (context.game.staffManager.Get(hireStaffTask.staffId) != null)
            {
                context.game.UpdateGuidedTaskProgress(1);
            }
        }

        public override StringParamLoc GetDescription(CoreGame game, GuidedTask guidedTask, bool isShortDesc = false)
        {
            var staffId = ((GuidedTaskHireStaff)guidedTask).staffId;
            // The `as` cast gives null for unit data that is not StaffUnitData, which would throw
            // on the next line, so the task's staff id must name a staff unit.
            var staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            var staffSpawnRoomData = RoomData.GetRoomByTemplateId(staffData.spawnRoomId);

            // The staff name is wrapped in its own StringParamLoc with the highlight colour, while
            // the room name is passed plain. isShortDesc is ignored, so short and long
            // descriptions share this text.
            return new StringParamLoc(ScriptLocalization.GuidedTask.HireStaff, new object[] { new StringParamLoc(staffData.name, DescSpecialColor), staffSpawnRoomData.name });
        }

        public override void SetIcon(CoreGame game, CoreGameView gameView, GuidedTask guidedTask, UIAnchor anchor, SkyAssetPrefab iconPrefab = null)
        {
            var staffId = ((GuidedTaskHireStaff)guidedTask).staffId;
            var staffData = UnitData.GetUnitById(staffId) as StaffUnitData;

            // Loads a fixed full-image unit prefab from Resources, then sets the staff's full
            // sprite on its sprite renderer; iconPrefab plays no part.
            anchor.SetPrefab(new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "units/prefabs", "UnitFullImageUnscaled" }));
            anchor.AddOrGetChild<SkyAssetSpriteRenderer>().SetAndUpdateSprite(staffData.fullSprite);
        }

        public static IEnumerator HandleGuideToStaff(CoreGame game, CoreGameView gameView, string staffId)
        {
            var tutorialView = gameView.GetSubView<TutorialSubView>();

            var hudSubView = gameView.GetSubView<HeadsUpDisplaySubView>();
            TutorialSubViewController.DisplayArrow(tutorialView, hudSubView.staffManageButton.button.transform, hudSubView.staffManageButton.transform);
            var elapsedTime = 0f;
            // Time.deltaTime is added after each frame, so the loop ends either when the overlay
            // is in front or once the total passes 10 seconds.
            while (elapsedTime <= 10f && !(UIOverlayController.instance.GetFrontOverlay() is StaffManageView))
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            TutorialSubViewController.StopArrows(tutorialView);

            // elapsedTime above 10 means the loop ended by time and not because the overlay
            // appeared.
            if (elapsedTime > 10f)
                yield break;

            var staffManageView = UIOverlayController.instance.GetFrontOverlay() as StaffManageView;
            // The null-conditional treats a missing or replaced overlay as not open.
            if (staffManageView?.isOpen != true)
                yield break;

            yield return staffManageView.scroller.WaitForInitializeDone();

            StaffManageCellView staffCellView = null;
            // Retries ScrollTo once per frame until it returns a cell, with no time limit.
            while(staffCellView == null)
            {
                staffCellView = staffManageView.ScrollTo(staffId);
                yield return null;
            }

            // The starting scroll position is stored so that a scroll by the player of 0.001 or
            // more ends the second stage.
            var startScrollPos = staffManageView.scroller.scroller.ScrollPosition;
            TutorialSubViewController.DisplayArrow(tutorialView, staffCellView.button.transform);

            elapsedTime = 0f;
            // The second stage also ends when the list closes or the staff info view comes to the
            // front.
            while (elapsedTime <= 10f && staffManageView?.isOpen == true && !(UIOverlayController.instance.GetFrontOverlay() is StaffInfoView) && MathUtil.NearlyEquals(startScrollPos, staffManageView.scroller.scroller.ScrollPosition, 0.001f))
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            TutorialSubViewController.StopArrows(tutorialView);
        }

        protected override IEnumerator HandleGoTo(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var hireStaffTask = guidedTask as GuidedTaskHireStaff;

            yield return HandleGuideToStaff(game, gameView, hireStaffTask.staffId);
        }

        protected override void HandleStopGoto(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            var tutorialView = gameView.GetSubView<TutorialSubView>();
            TutorialSubViewController.StopArrows(tutorialView);
        }
    }
}
