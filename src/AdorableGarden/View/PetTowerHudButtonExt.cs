/*
 * Handles a click on the pet tower HUD button by looking up the tower unit and raising the view's
 * unit-clicked event for it, so the click acts like tapping the tower itself. When the lounge
 * floor view exists, the camera first moves to show that floor's bounds, and the event is raised
 * in the callback passed to MakeVisible.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using Miraren.AdorableGarden.View;
using I2.Loc;
using Miraren.UI;
using DG.Tweening;

namespace Miraren.AdorableGarden.View
{
    public static class PetTowerHudButtonExt
    {
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, PetTowerHudButton hudButton)
        {
            long unitId = game.GetUnitIdByTemplateId("PetTrainerTowerUnitTemplate");

            // Stop here when the id does not resolve to a unit, so no click event is raised for a
            // missing tower.
            if (game.GetUnit(unitId) == null)
            {
                SkyDebug.LogError($"[{nameof(PetTowerHudButtonExt)}].{nameof(OnButtonClick)} Tower unit not found");
                return;
            }

            FloorView view = gameView.GetSubView<GardenSubView>().GardenView.GetFloorView("LoungeFloorDef");

            if (view != null)
            {
                (gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl).MakeVisible(view.GetBounds(), Ease.Unset, -1, () =>
                {
                    gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
                });
            }
            else
            {
                gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
            }
        }
    }
}
