/*
 * Fills the star alpaca end-of-game overlay with previews of the found rewards and a speech line
 * chosen by whether all rewards were found. The close button stays hidden until the animation
 * calls AnimTriggerIsCanClose.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaEndGameOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaEndGameOverlay overlay,
            List<LootData.Chest> foundRewards, int totalRewardCount)
        {
            overlay.closeButton.gameObject.SetActive(false);
            overlay.itemPreviews.Initialize(game, gameView, foundRewards);

            // Fewer found than the total means time ran out; for example, 3 of 5 gives the
            // time-out line, while an equal or larger count gives the found-all line.
            if (foundRewards.Count < totalRewardCount)
            {
                overlay.speechText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_StarAlpaca.TimeOut);
            }
            else
            {
                overlay.speechText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_StarAlpaca.FoundAll);
            }
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaEndGameOverlay overlay)
        {
            overlay.itemPreviews.Unload();
        }

        public static void AnimTriggerIsCanClose(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaEndGameOverlay overlay)
        {
            overlay.closeButton.gameObject.SetActive(true);
        }

    }
}
