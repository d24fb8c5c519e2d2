/*
 * Shows the investor HUD button only while a unit of the investor template is present in the
 * garden. Unit enter and exit events for that template re-run the same visibility check. A click
 * pans the camera to the lounge floor, if it exists, and then raises the event that opens the
 * investor reward dialog.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class InvestorHudButtonExt
    {
        /// <summary>
        /// Re-run on every matching enter or exit event, so the button's active state always
        /// follows the current unit list.
        /// </summary>
        public static void OnInitialize(GardenGame game, GardenGameView gameView, InvestorHudButton hudButton)
        {
            // An id greater than zero means a unit with this template was found.
            if (game.GetUnitIdByTemplateId("Investor001UnitTemplate") > 0)
            {
                // exist
                hudButton.gameObject.SetActive(true);
            }
            else
            {
                hudButton.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Event Handles

    public static partial class InvestorHudButtonExt
    {
        /// <summary>
        /// Opens the reward dialog either right after a camera pan or at once.
        /// </summary>
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, InvestorHudButton hudButton)
        {
            GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
            FloorView floorView = gardenSubView.GardenView.GetFloorView("LoungeFloorDef");
            if (floorView != null)
            {
                var cameraSubView = gameView.GetSubView<CameraSubView>();
                GardenCameraControl gardenCameraControl = cameraSubView.cameraCtrl as GardenCameraControl;

                // The dialog event is raised from the pan's completion callback, so the dialog
                // opens only after the camera has reached the lounge floor's bounds.
                gardenCameraControl.MakeVisible(floorView.GetBounds(), DG.Tweening.Ease.Unset, -1, ()=> {
                    gameView.ViewEventInvestorRewardDialogOpen?.Invoke(EventDataPool.instance.GetViewEventInvestorRewardDialogOpenData());
                });
            }
            else
            {
                // With no lounge floor view to pan to, the dialog opens at once.
                gameView.ViewEventInvestorRewardDialogOpen?.Invoke(EventDataPool.instance.GetViewEventInvestorRewardDialogOpenData());
            }
        }
    }

    #endregion

    #region Privatness

    #endregion

    #region Callbacks

    public static partial class InvestorHudButtonExt
    {
        /// <summary>
        /// Events for other unit templates are ignored, since they cannot change the investor
        /// button.
        /// </summary>
        public static void OnModelEventUnitEntered(GardenGame game, GardenGameView gameView, InvestorHudButton hudButton, ModelEventUnitEnteredData eventData)
        {
            if (eventData.unit.templateId == "Investor001UnitTemplate")
                OnInitialize(game, gameView, hudButton);
        }

        public static void OnModelEventUnitExited(GardenGame game, GardenGameView gameView, InvestorHudButton hudButton, ModelEventUnitExitedData eventData)
        {
            if (eventData.unit.templateId == "Investor001UnitTemplate")
                OnInitialize(game, gameView, hudButton);
        }
    }

    #endregion

    #region Helpers

    #endregion
}
