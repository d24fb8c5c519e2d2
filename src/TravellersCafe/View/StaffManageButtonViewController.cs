/*
 * Locks the staff management button behind a star-point threshold from the game settings. The lock
 * icon is refreshed on initialize and on a four-per-second update. A click opens the staff
 * management view, or, when the player has too few stars, shows a floating text with the star
 * requirement.
 */
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.TravellersCafe.View {

public static class StaffManageButtonViewController
{
    public static void OnInitialize(CoreGame game, CoreGameView gameView, StaffManageButtonView buttonView) {
        UpdateLockIcon(game, gameView, buttonView);
    }
    
    /// <summary>
    /// In this method gameView comes before game in the parameter list.
    /// </summary>
    public static void OnUpdateFourFPS(CoreGameView gameView, CoreGame game, StaffManageButtonView buttonView) {
        UpdateLockIcon(game, gameView, buttonView);
    }

    public static void OnButtonClick(CoreGame game, CoreGameView gameView, StaffManageButtonView buttonView) {
        int reqStarLv = CoreGameSettings.GetSettings().staffButtonUnlockStarLvl;
        int starCount = game.CountPerkValue(SpecType.StarPoint).RoundToInt();

        // Star points are a perk total rounded to an int. Reaching exactly the required level
        // unlocks the button, matching the lock icon test below.
        if (starCount < reqStarLv) {
            StringParamLoc unlockReqStr = new StringParamLoc(I2.Loc.ScriptLocalization.UnlockReqShort.STARS, TextUtil.TextSprites.Star, reqStarLv);
            UIUtil.AddFloatingText(unlockReqStr);
            return;
        }

        buttonView.OpenStaffManageView();
    }

    private static void UpdateLockIcon(CoreGame game, CoreGameView gameView, StaffManageButtonView buttonView)
    {
        int reqStarLv = CoreGameSettings.GetSettings().staffButtonUnlockStarLvl;
        int starCount = game.CountPerkValue(SpecType.StarPoint).RoundToInt();

        buttonView.lockedIcon.SetActive(starCount < reqStarLv);
    }
}

}
