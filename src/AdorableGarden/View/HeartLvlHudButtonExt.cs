/*
 * Runs the HUD heart-level button. A click opens the heart-level view in the overlay with the
 * player's level and heart points. An alert child is attached whenever the player holds enough
 * heart points to reach the next level. The alert is recomputed on initialize, on heart level-up,
 * and on resource updates for HeartPoint only.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using I2.Loc;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
  public static class HeartLvlHudButtonExt
  {
    public static void OnInitialize(BaseGame game, BaseGameView gameView, HeartLvlHudButton hudButton)
    {
      UpdateAlert(game, gameView, hudButton);
    }

    public static void OnButtonClick(BaseGame game, BaseGameView gameView, HeartLvlHudButton hudButton)
    {
      int heartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
      int heartPoint = (int)game.GetResourceCount(SpecType.HeartPoint);
      OverlaySubView overlay = global::MetaManager.instance.view.GetSubView<OverlaySubView>();
      HeartLvlView view = overlay.Create(hudButton.viewPrefab);
      view.Initialize(game, gameView, heartLvl, heartPoint, -1, -1);
      overlay.Open(view);
    }

    public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, HeartLvlHudButton hudButton, ModelEventResourceUpdatedData eventData)
    {
      // Other resource types cannot change the alert condition, so they are skipped.
      if (eventData.specType != SpecType.HeartPoint)
        return;
      UpdateAlert(game, gameView, hudButton);
    }

    public static void OnModelEventHeartLvlUp(BaseGame game, BaseGameView gameView, HeartLvlHudButton hudButton, ModelEventHeartLvlUpData eventData)
    {
      UpdateAlert(game, gameView, hudButton);
    }

    private static void UpdateAlert(BaseGame game, BaseGameView gameView, HeartLvlHudButton hudButton)
    {
      int heartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
      int heartsNeed = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(heartLvl);
      int heartChests = (int)game.GetResourceCount(SpecType.HeartPoint);
      // Example: if 5 points are needed, holding 7 shows the alert and holding 4 removes it.
      bool toDisplay = heartChests >= heartsNeed;
      hudButton.anchorAlert.AddOrRemoveChild(toDisplay);
    }
  }
}
