/*
 * Updates the alert markers on a HUD button four times per second. When the config check is on,
 * the New marker is shown if a challenge house is ready for entry whose ID differs from the one
 * whose new label was last seen. The alert count marker is removed unless New is shown.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using Miraren.UI;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.View
{
    public static class ToHouseHudButtonExt
    {
        #region User Event

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, ToHouseHudButton hudButton)
        {
            UpdateAlerts(game, hudButton);
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, ToHouseHudButton hudButton)
        {
        }

        #endregion

        #region Helper

        static void UpdateAlerts(GardenGame game, ToHouseHudButton hudButton)
        {
            if(ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                var showNew = IsChallengeNew(game);
                hudButton.anchorNew?.AddOrRemoveChild(showNew);
                // When New is shown, the alert count anchor is left as it is; in every other case
                // it is cleared. With the config check off, the New anchor is not touched.
                if(showNew)
                {
                    return;
                }
            }
            hudButton.anchorAlertCount?.AddOrRemoveChild(false);
        }

        public static bool IsChallengeNew(BaseGame game)
        {
            // Each missing step returns false: the challenge house is locked, no event is active,
            // or no challenge is ready for entry.
            if(!game.IsChallengeHouseUnlocked())
            {
                return false;
            }

            var curActiveDef = HouseChallengeEventDef.GetCurActive();
            if(curActiveDef == null)
            {
                return false;
            }

            var houseChallengeDef = curActiveDef.GetHouseChallengeDefReadyForEntry();
            if(houseChallengeDef == null)
            {
                return false;
            }

            // Stays true until the seen ID matches the current challenge house, so storing that ID
            // clears the New marker on the next update.
            return game.houseManager.newLabelSeenChallengeHouseDefId != houseChallengeDef.GetChallengeHouseId();
        }

        #endregion
    }
}
