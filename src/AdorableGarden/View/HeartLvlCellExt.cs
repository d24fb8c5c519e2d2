/*
 * Fills one heart-level row with the perk granted at that level, its texts and icon, and locked or
 * unlocked visuals depending on whether the player's current level has reached it. Initialize
 * takes its levels from the caller, while Refresh reads the current level from player stats and
 * keeps the row's own level. Both paths end in InitializeInfo.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
  public static class HeartLvlCellExt
  {
    public static void Initialize(
      BaseGame game,
      BaseGameView gameView,
      HeartLvlCell cell,
      int maxHeartLvl,
      int curHeartLvl,
      int heartLvl)
    {
      // A running unlock animation is reset and disabled first, so it cannot override the static
      // visuals set below.
      if (cell.unlockAnim.enabled)
      {
        cell.unlockAnim.SetTrigger("Reset");
        cell.unlockAnim.enabled = false;
      }

      InitializeInfo(game, gameView, cell, maxHeartLvl, curHeartLvl, heartLvl);
    }

    public static void Refresh(BaseGame game, BaseGameView gameView, HeartLvlCell cell)
    {
      int curHeartLvl = game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0);
      int maxHeartLvl = curHeartLvl.GetMaxDisplayHeartLvl();
      InitializeInfo(game, gameView, cell, maxHeartLvl, curHeartLvl, cell.HeartLvl);
    }

    private static void InitializeInfo(BaseGame game, BaseGameView gameView, HeartLvlCell cell, int maxHeartLvl, int curHeartLvl, int heartLvl)
    {
      LootChest perk = HeartLvlTemplate.GetHeartLvlTemplate().GetPerkAtLvl(heartLvl);
      // The top connector is hidden on the highest displayed level, and the bottom connector is
      // hidden on the first row (data index 0).
      cell.barTop.SetActive(heartLvl < maxHeartLvl);
      cell.barBot.SetActive(cell.DataIndex != 0);
      cell.heartLvlText.SetText(StringUtil.ToString(heartLvl));
      // The perk level is shown one-based, so dropLvl 0 displays as 1.
      cell.perkLvlText.SetText(StringUtil.ToString((int)perk.dropLvl + 1));
      StringParamLoc change = PerkUtil.GetPerkValue(perk);
      // Perks with no value change hide that text.
      if (string.IsNullOrEmpty(change))
        cell.perkValChangeText.gameObject.SetActive(false);
      else
      {
        cell.perkValChangeText.gameObject.SetActive(true);
        cell.perkValChangeText.SetText(change);
      }
      cell.perkDescText.SetText(PerkUtil.GetPerkDescription(perk));
      cell.iconRndr.SetAndUpdateSprite(perk.specType.GetSpriteAsset());
      // A level counts as unlocked once the current level equals or exceeds it. Each listed
      // renderer and graphic then switches to its unlocked sprite or color, and otherwise to its
      // locked one.
      if (curHeartLvl >= heartLvl)
      {
        cell.unlockedPanel.SetActive(true);
        foreach (var data in cell.rndrsToChange)
          data.rndr.SetAndUpdateSprite(data.unlockedSprite);
        foreach (var data in cell.graphicsToChangeColor)
        {
          foreach (var graphic in data.graphics)
            graphic.SetColor(data.unlockedColor);
        }
      }
      else
      {
        cell.unlockedPanel.SetActive(false);
        foreach (var data in cell.rndrsToChange)
          data.rndr.SetAndUpdateSprite(data.lockedSprite);
        foreach (var data in cell.graphicsToChangeColor)
        {
          foreach (var graphic in data.graphics)
            graphic.SetColor(data.lockedColor);
        }
      }
    }
  }
}
