/*
 * Shows a boost button only while its shared perk is not idle and its unlock timer still has time
 * left, measured against the player's active seconds played. A missing timer counts as zero
 * seconds, which hides the button.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {

  public static class BuffBoostHudButtonAnchorExt {
    public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, BuffBoostHudButtonAnchor hudButtonAnchor) {
      string boostTypeKey = GetPerkKey(hudButtonAnchor.boostType);
      Perk boostPerk = game.metaPerksManager.GetOrAddPerk(boostTypeKey);

      if (boostPerk.status == PerkStatus.Idle) {
        return false;
      }

      var tillIdleTimer = boostPerk.GetVar<IdleTimer>("unlockTillIdleTimer", null);
      float unlockTillIdleTimerTimeSecTotal = 0f;
      if (tillIdleTimer != null) {
        unlockTillIdleTimerTimeSecTotal = tillIdleTimer.GetSecLeftWithActiveSecPlayed(game.playerStatsManager.GetPlayerStat(PlayerStat.ActiveSecPlayed, 0d));
      }
      return unlockTillIdleTimerTimeSecTotal > 0f;
    }

    /// <summary>
    /// An unlisted boost type returns null as the perk key.
    /// </summary>
    private static string GetPerkKey(BoostConfirmDialog.BoostType boostType) {
      switch (boostType) {
        case BoostConfirmDialog.BoostType.HarvestSpd:
          return "WatchAdHarvestSpdSharedPerkTemplate";
        case BoostConfirmDialog.BoostType.MvSpd:
          return "WatchAdMvSpdSharedPerkTemplate";
      }
      return null;
    }
  }
}
