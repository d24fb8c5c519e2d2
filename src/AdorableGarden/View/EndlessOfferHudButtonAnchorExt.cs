/*
 * Decides whether the endless offer HUD button is shown. It shows only while the endless offer is
 * active and an offer exists at the index after the last bought one. The check runs once on init
 * and again on each endless offer changed or purchased event.
 */
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class EndlessOfferHudButtonAnchorExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, EndlessOfferHudButtonAnchor hudButtonAnchor)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }

        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, EndlessOfferHudButtonAnchor hudButtonAnchor)
        {
            if (!EndlessOfferGardenAISubControllerExt.IsEndlessOfferActive(game)) { return false; }

            int boughtIndex = game.storeManager.endlessOfferData.boughtIndex;
            // Example: boughtIndex 4 looks up offer 5; a null result means no further offer, so
            // the button hides.
            if (EndlessOfferGardenAISubControllerExt.GetEndlessOffer(game, boughtIndex + 1) == null) { return false; }

            return true;
        }

        public static void OnModelEventEndlessOfferChanged(GardenGame game, GardenGameView gameView, EndlessOfferHudButtonAnchor hudButtonAnchor, ModelEventEndlessOfferChangedData eventData)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }
        
        public static void OnModelEventEndlessOfferPurchased(GardenGame game, GardenGameView gameView, EndlessOfferHudButtonAnchor hudButtonAnchor, ModelEventEndlessOfferPurchasedData eventData)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }
    }
}
