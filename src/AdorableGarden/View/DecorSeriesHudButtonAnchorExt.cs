/*
 * Decides whether the decor series HUD button is shown: only while the offer is active and not all
 * steps are bought. Init sets isCheckDisplayOnUpdate and checks once. Each decor series changed or
 * purchased event checks again, so the button hides when the window ends or the last step is
 * bought.
 */
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSeriesHudButtonAnchorExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, DecorSeriesHudButtonAnchor hudButtonAnchor)
        {
            hudButtonAnchor.isCheckDisplayOnUpdate = true;
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }

        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, DecorSeriesHudButtonAnchor hudButtonAnchor)
        {
            if (!DecorSeriesOfferGardenAISubControllerExt.IsActive(game)) { return false; }
            // Checked after activity, so a fully bought series hides the button even while its
            // window is still active.
            if (DecorSeriesOfferGardenAISubControllerExt.IsAllBought(game)) { return false; }

            return true;
        }

        public static void OnModelEventDecorSeriesChanged(GardenGame game, GardenGameView gameView, DecorSeriesHudButtonAnchor hudButtonAnchor, ModelEventDecorSeriesChangedData eventData)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }

        public static void OnModelEventDecorSeriesPurchased(GardenGame game, GardenGameView gameView, DecorSeriesHudButtonAnchor hudButtonAnchor, ModelEventDecorSeriesPurchasedData eventData)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }
    }
}
