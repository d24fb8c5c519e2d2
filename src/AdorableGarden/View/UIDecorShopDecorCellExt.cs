/*
 * Sets up one cell of the daily decor shop. Initialize asks the game's daily decor shop manager
 * whether the cell's template was already bought, then runs ApplyShopCost before SetSoldOut.
 * ApplyShopCost configures the cost button and the alert from the template's shop cost. SetSoldOut
 * swaps the cost button for the sold-out panel, writes cell.isSoldOut and disables the cell
 * button. ApplySoldOutAnimation reads the flag that SetSoldOut has just written.
 */
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;


namespace Miraren.AdorableGarden.View {
  public static class UIDecorShopDecorCellExt {

    public static void Initialize(HouseGame game, HouseGameView gameView, UIDecorShopDecorCell cell) {
      if (cell.ownedPanel != null) {
        cell.ownedPanel.SetActive(false);
      }

      bool isSoldOut = game.dailyDecorShopManager.IsPurchased(cell.TemplateId);
      ApplyShopCost(game, gameView, cell, isSoldOut);
      SetSoldOut(cell, isSoldOut);
    }

    private static void ApplyShopCost(HouseGame game, HouseGameView gameView, UIDecorShopDecorCell cell, bool soldOut) {
      HouseDecorTemplate template = HouseDecorTemplate.GetById(cell.TemplateId);
      // An unknown template or a missing shop cost leaves the cost button and alert untouched, but
      // SetSoldOut still runs afterwards.
      if (template == null) {
        return;
      }

      LootChest cost = DailyDecorShopController.GetShopCost(game, template);
      if (cost == null) {
        return;
      }

      // A sold-out StarPoints cost is rebuilt into a new LootChest instead of editing the returned
      // one, with dropLvl set from dropCount. For example, a dropCount of 50 gives a dropLvl of
      // 50.
      if (soldOut && cost.specType == SpecType.StarPoints) {
        cost = new LootChest(cost);
        cost.dropLvl = (long)(double)cost.dropCount;
      }

      if (cell.costButton != null) {
        cell.costButton.Initialize(game, gameView, cost, null);

        // The cost button is initialized even when sold out, then its alert is removed and it is
        // drawn disabled; SetSoldOut hides it afterwards.
        if (soldOut) {
          if (cell.costButton.anchorAlert != null) {
            cell.costButton.anchorAlert.AddOrRemoveChild(false);
          }

          if (cell.costButton.button != null) {
            cell.costButton.button.buttonState = ButtonState.Disabled;
            ApplyStateFade(cell.costButton.button);
          }
        }
      }

      if (cell.anchorAlert != null) {
        // The alert shows only for an unsold item whose cost is neither StarPoints nor
        // AdCouponBoard and which the player can currently afford.
        bool showAlert = !soldOut && cost.specType != SpecType.StarPoints && cost.specType != SpecType.AdCouponBoard && game.IsHaveEnough(cost);
        cell.anchorAlert.AddOrRemoveChild(showAlert);
      }
    }

    private static void SetSoldOut(UIDecorShopDecorCell cell, bool soldOut) {
      if (cell.costButton != null) {
        cell.costButton.gameObject.SetActive(!soldOut);
      }

      if (cell.soldOutPanel != null) {
        cell.soldOutPanel.SetActive(soldOut);
        if (soldOut && cell.soldOutText != null) {
          cell.soldOutText.SetText(("DailyDecorShop/Cell/SoldOut").Loc(), true);
        }
      }

      // The flag must be written before ApplySoldOutAnimation, which reads it from the cell.
      cell.isSoldOut = soldOut;
      ApplySoldOutAnimation(cell);

      if (cell.button != null) {
        cell.button.buttonState = soldOut ? ButtonState.Disabled : ButtonState.Normal;
        ApplyStateFade(cell.button);
      }
    }

    public static void ApplySoldOutAnimation(UIDecorShopDecorCell cell) {
      if (cell.animator == null) {
        return;
      }

      cell.animator.SetBool("SoldOut", cell.isSoldOut);
      if (cell.animator.isActiveAndEnabled) {
        // Update(0f) applies the new SoldOut bool at once without advancing time, and runs only
        // while the animator is active and enabled.
        cell.animator.Update(0f);
      }
    }

    /// <summary>
    /// Plays the visual transition for the button's current state; a button without a
    /// SelectableTransition component is left as is.
    /// </summary>
    private static void ApplyStateFade(UIButton button) {
      SelectableTransition transition = button.GetComponent<SelectableTransition>();
      if (transition == null) {
        return;
      }

      transition.PlayStateTransition(true);
    }

  }

}
