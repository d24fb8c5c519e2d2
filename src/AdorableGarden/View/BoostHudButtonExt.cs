/*
 * Brings the lounge floor into view and opens the boost dialog when the camera is done. If that
 * floor has no view, the dialog opens at once.
 */
using BoostHudButton = Miraren.AdorableGarden.View.BoostHudButton;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View {
  public static class BoostHudButtonExt {

    public static void OnButtonClick(GardenGame game, GardenGameView gameView, BoostHudButton hudButton) {
      FloorView floorView = gameView.GetSubView<GardenSubView>().GardenView.GetFloorView("LoungeFloorDef");
      if (floorView != null) {
        (gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl).MakeVisible(
          floorView.GetBounds(), DG.Tweening.Ease.Unset, -1,
          delegate { gameView.ViewEventBoostDialogOpen?.Invoke(EventDataPool.instance.GetViewEventBoostDialogOpenData(hudButton.boostType)); }
        );
      }
      else {
        gameView.ViewEventBoostDialogOpen?.Invoke(EventDataPool.instance.GetViewEventBoostDialogOpenData(hudButton.boostType));
      }
    }
  }
}
