/*
 * Opens the barn-full warning dialog. Accepting starts a guide to the barn and rejecting starts a
 * guide to upgrading it; both use tutorial arrows. Guides run on gameView and are tracked in the
 * static guideCoroutine, so starting one first stops any running guide and clears its arrows. The
 * barn guide switches to the sanctuary room and points at the barn decor. The upgrade guide points
 * at the HUD upgrade button; if the decor upgrade overlay opens, it scrolls to the barn slot and
 * points at its cell. Each pointing phase lasts up to 10 seconds and ends early when the player
 * navigates away.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SanctuaryBarnViewUtil
    {
        private static Coroutine guideCoroutine;
        
        public static UIOverlayDialog OpenBarnFullWarningDialog(CoreGame game, CoreGameView gameView)
        {
            SkyAssetPrefab dialogViewPrefab = new SkyAssetPrefab(AssetLoadType.StreamingAssets, "sanctuary/ui/barn/prefabs", "BarnFullWarningDialog");

            UIOverlayDialog overlayDialog = UIOverlayController.instance.CreateOverlay<UIOverlayDialog>(dialogViewPrefab);
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            string barnDecorSlotId = settings.sanctuaryBarnDecorSlotId;
            DecorData barnDecorData = DecorData.GetDecorById(game.GetDecorSlot(barnDecorSlotId).curDecorId);
            // With no decor in the barn slot, the dialog still opens, just without an icon.
            if (barnDecorData != null)
            {
                overlayDialog.dialog.anchorIcon.SetPrefab(barnDecorData.decorThumbnailPrefab);
                overlayDialog.dialog.anchorIcon.AddChild();
            }

            overlayDialog.dialog.onDialogAccepted.RemoveListener((d) => GoToBarn(game, gameView));
            overlayDialog.dialog.onDialogAccepted.AddListener((d) => GoToBarn(game, gameView));
            overlayDialog.dialog.onDialogRejected.RemoveListener((d) => GoToUpgradeBarn(game, gameView));
            overlayDialog.dialog.onDialogRejected.AddListener((d) => GoToUpgradeBarn(game, gameView));
            
            overlayDialog.Open();

            return overlayDialog;
        }

        private static void GoToBarn(CoreGame game, CoreGameView gameView)
        {
            // StopCoroutine skips the guide's own cleanup, so its arrows are cleared here.
            if (guideCoroutine != null)
            {
                gameView.StopCoroutine(guideCoroutine);
                OnStopGuide(gameView);
            }

            guideCoroutine = gameView.StartCoroutine(HandleGoToBarn(game, gameView));
        }

        private static void GoToUpgradeBarn(CoreGame game, CoreGameView gameView)
        {
            if (guideCoroutine != null)
            {
                gameView.StopCoroutine(guideCoroutine);
                OnStopGuide(gameView);
            }

            guideCoroutine = gameView.StartCoroutine(HandleGoToUpgradeBarn(game, gameView));
        }

        private static void OnStopGuide(CoreGameView gameView)
        {
            TutorialSubViewController.StopArrows(gameView.GetSubView<TutorialSubView>());
        }
        
        private static IEnumerator HandleGoToBarn(CoreGame game, CoreGameView gameView)
        {
            TutorialSubView tutorialView = gameView.GetSubView<TutorialSubView>();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            string roomTemplateId = settings.sanctuaryRoomId;
            RoomsSubView roomsSubView = gameView.GetSubView<RoomsSubView>();
            RoomView roomView = roomsSubView.GetRoomViewByTemplateId(roomTemplateId);
            DecorSlot decorSlot = game.GetDecorSlot(settings.sanctuaryBarnDecorSlotId);
            DecorView barnDecorView = roomView.GetDecorView(decorSlot.GetInstanceId());
            
            TutorialSubViewController.StopArrows(tutorialView);
            // Clearing overlays closes the dialog and lets the wait loop below begin, since that
            // loop ends as soon as any overlay is in front.
            UIOverlayController.instance.ClearOverlays();
            
            // The arrow is placed only after the room scroller settles, so it attaches where the
            // barn ends up.
            game.SetCurRoomId(roomTemplateId);
            while (roomsSubView.roomScroller.isScrolling)
                yield return null;

            TutorialSubViewController.DisplayArrow(
                tutorialView,
                barnDecorView.selectableObj.transform,
                roomView.uiParent,
                TutorialArrow.Position.LEFT);

            // The limit is 10 seconds plus one frame, since the check is <=.
            for (float elapsedTime = 0f; elapsedTime <= 10f; elapsedTime += Time.deltaTime)
            {
                // Room changed
                if (game.CurRoomId != roomTemplateId)
                    break;

                // Overlay opened
                if (UIOverlayController.instance.GetFrontOverlay() != null)
                    break;

                yield return null;
            }
            
            TutorialSubViewController.StopArrows(tutorialView);
            
            // Cleared on normal exit so the next guide does not try to stop a finished coroutine.
            guideCoroutine = null;
        }

        private static IEnumerator HandleGoToUpgradeBarn(CoreGame game, CoreGameView gameView)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            string decorSlotId = settings.sanctuaryBarnDecorSlotId;
            
            // With no barn slot configured, this ends before touching arrows or overlays.
            if (string.IsNullOrEmpty(decorSlotId))
                yield break;
            
            TutorialSubView tutorialView = gameView.GetSubView<TutorialSubView>();
            HeadsUpDisplaySubView hudView = gameView.GetSubView<HeadsUpDisplaySubView>();

            TutorialSubViewController.StopArrows(tutorialView);
            UIOverlayController.instance.ClearOverlays();
            
            RoomsSubView roomsSubView = gameView.GetSubView<RoomsSubView>();
            Room room = game.GetRoomByDecorSlot(decorSlotId);
            game.SetCurRoomId(room.templateId);
                
            // Unlike HandleGoToBarn, the arrow appears before the room scroll finishes.
            TutorialSubViewController.DisplayArrow(
                tutorialView,
                hudView.upgradeButton.button.transform,
                hudView.upgradeButton.transform,
                TutorialArrow.Position.RIGHT);

            while (roomsSubView.roomScroller.isScrolling)
                yield return null;

            float elapsedTime = 0f;
            // Waits up to 10 seconds for any overlay; time is added after each yield.
            while (elapsedTime <= 10f && UIOverlayController.instance.GetFrontOverlay() == null)
            {
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            
            TutorialSubViewController.StopArrows(tutorialView);

            // A timeout or a different front overlay ends the guide.
            if (elapsedTime > 10f || !(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView))
            {
                OnStopGuide(gameView);
                yield break;
            }

            DecorUpgradeView decorUpgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            
            // The scroller must finish initializing before ScrollTo can return a cell.
            yield return decorUpgradeView.roomScroller.WaitForInitializeDone();
            
            DecorUpgradeCellView decorCellView = null;
            // ScrollTo is retried once per frame until it yields a cell, with no time limit on
            // this loop.
            while (decorCellView == null)
            {
                decorCellView = decorUpgradeView.ScrollTo(decorSlotId);
                yield return null;
            }

            // Snapshots of scroll position and tab let the loop below tell when the player
            // interacts.
            float startScrollPos = decorUpgradeView.roomScroller.scroller.ScrollPosition;
            int curTabIndex = decorUpgradeView.roomTabBar.currentIndex;
                
            TutorialSubViewController.DisplayArrow(
                tutorialView,
                decorCellView.button.transform,
                decorUpgradeView.transform,
                TutorialArrow.Position.LEFT);

            elapsedTime = 0f;
            while (elapsedTime <= 10f)
            {
                // Overlay is closed
                if (decorUpgradeView?.isOpen != true)
                    break;

                // Decor purchase view opened
                if (UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)
                    break;

                // Tab changed by user
                if (curTabIndex != decorUpgradeView.roomTabBar.currentIndex)
                    break;
                    
                // Scrolled by user
                if (!startScrollPos.NearlyEquals(decorUpgradeView.roomScroller.scroller.ScrollPosition))
                    break;
                    
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            // Every exit from the second wait lands here and clears the arrows.
            OnStopGuide(gameView);
        }
    }
}
