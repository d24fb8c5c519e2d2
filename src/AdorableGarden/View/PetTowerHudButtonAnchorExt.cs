/*
 * Decides whether the pet tower HUD button should be shown, and asks the anchor to re-check its
 * display whenever a unit built from the pet trainer tower template enters or leaves the model.
 * IsDisplayButton requires both an active pet event and a placed tower. The two event handlers
 * only filter by template id before calling CheckAndUpdateButtonDisplay.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public static class PetTowerHudButtonAnchorExt
    {
        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, PetTowerHudButtonAnchor hudButtonAnchor)
        {
            bool isDisplay = false;
            
            if (PetEventDef.GetActive() != null)
            {
                // An id above zero counts as a found tower; zero or a negative id keeps the button
                // hidden.
                if (game.GetUnitIdByTemplateId("PetTrainerTowerUnitTemplate") > 0)
                {
                    isDisplay = true;
                }
            }

            return isDisplay;
        }

        public static void OnModelEventUnitEntered(GardenGame game, GardenGameView gameView, PetTowerHudButtonAnchor hudButtonAnchor, ModelEventUnitEnteredData eventData)
        {
            if (eventData.unit.templateId == "PetTrainerTowerUnitTemplate")
            {
                hudButtonAnchor.CheckAndUpdateButtonDisplay();
            }
        }

        public static void OnModelEventUnitExited(GardenGame game, GardenGameView gameView, PetTowerHudButtonAnchor hudButtonAnchor, ModelEventUnitExitedData eventData)
        {
            if (eventData.unit.templateId == "PetTrainerTowerUnitTemplate")
            {
                hudButtonAnchor.CheckAndUpdateButtonDisplay();
            }
        }
    }
}
