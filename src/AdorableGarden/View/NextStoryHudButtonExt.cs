/*
 * Handles a click on the next-story HUD button. It checks that the story's target unit exists and
 * pans the garden camera to the lounge floor when that floor view is found. It then raises the
 * event that waits for the story dialog to open.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class NextStoryHudButtonExt
    {
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, NextStoryHudButton hudButton)
        {
            var storyTargetUnitId = game.storyManager.targetUnitId;
            var storyUnit = game.GetUnit(storyTargetUnitId);
            
            // A missing unit logs an error and returns, so no dialog event is raised.
            if (storyUnit == null)
            {
                SkyDebug.LogError("[NextStoryHudButtonExt].OnButtonClick Story unit not found");
                return;
            }
            
            var sectorView = gameView.GetSubView<GardenSubView>().GardenView.GetFloorView("LoungeFloorDef");
            // The event fires from the camera's completion callback, so it follows the pan;
            // without the floor view it fires at once.
            if (sectorView != null)
            {
                (gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl).MakeVisible(sectorView.GetBounds(), Ease.Unset, -1f, () =>
                {
                    gameView.ViewEventWaitForStoryDialogOpen?.Invoke(EventDataPool.instance.GetViewEventWaitForStoryDialogOpenData());
                });
            }
            else
            {
                gameView.ViewEventWaitForStoryDialogOpen?.Invoke(EventDataPool.instance.GetViewEventWaitForStoryDialogOpenData());
            }
        }
    }
}
