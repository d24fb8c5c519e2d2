/*
 * Shows a HUD button for the current festival's special guest while that guest unit is in the
 * game. On click it frames the lounge floor with the camera before reporting the guest as clicked.
 * Unit enter and exit events for the guest's template re-run OnInitialize. The four-per-second
 * update hides the button once the current event id differs from the one recorded when it was
 * shown.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class FestivalUnitHudButtonExt
    {
	    /// <summary>
	    /// Static, so every FestivalUnitHudButton shares it. It holds the event id the button was
	    /// last shown for, and is reset to null when the button is hidden for a missing controller
	    /// or a changed event.
	    /// </summary>
	    private static string curEventId;
	    
        public static void OnInitialize(GardenGame game, GardenGameView gameView, FestivalUnitHudButton hudButton)
        {
	        FestivalController festivalController = FestivalController.GetCurFestivalController(game);
            if (festivalController == null)
            {
                hudButton.gameObject.SetActive(false);
                hudButton.anchorIcon.Unload();
                curEventId = null;
                return;
            }

            string templateId = festivalController.GetFestivalSpecialGuestTemplateId();
            // An id above zero means a unit of the guest template exists.
            if (game.GetUnitIdByTemplateId(templateId) > 0)
            {
                hudButton.gameObject.SetActive(true);
                hudButton.anchorIcon.SetPrefab(festivalController.GetUnitHudIconPrefab());
                hudButton.anchorIcon.AddChild();
                // Recorded so OnUpdateFourFPS can hide the button when the festival switches.
                curEventId = game.festivalManager.eventId;
            }
            else
            {
                // curEventId keeps its previous value on this path.
                hudButton.gameObject.SetActive(false);
                hudButton.anchorIcon.Unload();
            }
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, FestivalUnitHudButton hudButton)
        {
	        // Null means there is nothing to watch. A recorded "A" against a current "B" hides the
	        // button; equal ids leave it alone.
	        if (curEventId != null && curEventId != game.festivalManager.eventId)
	        {
		        hudButton.gameObject.SetActive(false);
		        hudButton.anchorIcon.Unload();
		        curEventId = null;
	        }
        }
        
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, FestivalUnitHudButton hudButton)
        {
            FestivalController festivalController = FestivalController.GetCurFestivalController(game);
            if (festivalController == null) return;

            string templateId = festivalController.GetFestivalSpecialGuestTemplateId();
            long unitId = game.GetUnitIdByTemplateId(templateId);
            // Looked up by floor name. When the floor exists and the guest is present, the camera
            // first frames the floor and the click event is raised from the completion callback.
            var loungeFloor = gameView.GetSubView<GardenSubView>().GardenView.GetFloorView("LoungeFloorDef");
            if (loungeFloor != null)
            {
                // With the floor present but no guest unit, nothing happens.
                if (unitId > 0)
                {
                    (gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl).MakeVisible(loungeFloor.GetBounds(), Ease.Unset, -1f, () =>
                    {
                        gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
                    });
                    return;
                }
            }
            else
            {
                // Without the floor, the click event is raised at once with the id that was found,
                // without the unit id check used on the other path.
                gameView.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unitId));
            }
        }
        
        public static void OnModelEventUnitEntered(GardenGame game, GardenGameView gameView, FestivalUnitHudButton hudButton, ModelEventUnitEnteredData eventData)
        {
	        FestivalController festivalController = FestivalController.GetCurFestivalController(game);
	        if (festivalController == null) return;
	        
	        string templateId = festivalController.GetFestivalSpecialGuestTemplateId();
	        // Units of other templates are ignored.
	        if(eventData.unit.templateId == templateId)
	        {
		        OnInitialize(game, gameView, hudButton);
	        }
        }
	    
        public static void OnModelEventUnitExited(GardenGame game, GardenGameView gameView, FestivalUnitHudButton hudButton, ModelEventUnitExitedData eventData)
        {
	        FestivalController festivalController = FestivalController.GetCurFestivalController(game);
	        if (festivalController == null) return;

	        string templateId = festivalController.GetFestivalSpecialGuestTemplateId();
	        if(eventData.unit.templateId == templateId)
	        {
		        OnInitialize(game, gameView, hudButton);
	        }
        }
    }
}
