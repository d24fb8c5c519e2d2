/*
 * Sets up the confirm dialog for a harvest-speed or movement-speed boost and turns the way it
 * closes into a boost request. Initialize fills in the type, the two claim buttons, the unit info,
 * the buff name and the duration, and resets the chosen status to None. The claim handlers record
 * a status and ask the dialog to close. OnClose then sends that status, as an int, with the view
 * event that matches the dialog's type.
 */
using DG.Tweening;

using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View {

  public static class BoostConfirmDialogExt {

    public static void Initialize(GardenGame game, GardenGameView gameView, BoostConfirmDialog dialog, BoostConfirmDialog.BoostType boostType, LootChest gemCost, string adButtonText, string gemButtonText) {
      dialog.Type = boostType;
      // The status is reset so a dialog that is reused and closed without a choice reports None,
      // not the previous choice.
      dialog.BoostStatus = BoostConfirmDialog.BoostState.None;

      dialog.adClaimButton.GetButtonText().SetText(adButtonText);
      dialog.adClaimButton.Initialize(game, gameView, LootChest.ChestWatchAd(1));

      dialog.gemClaimButton.gameObject.SetActive(true);
      dialog.gemClaimButton.Initialize(game, gameView, gemCost);
      dialog.gemClaimButton.GetButtonText().SetText(gemButtonText);

      string unitTemplateId = null;
      string buffText = null;
      float timeSecTotal = 0;
      // Both known types last 180 seconds, shown in the Min time-span format. Any other type
      // leaves the unit template and buff text null and the time at zero.
      if (boostType == BoostConfirmDialog.BoostType.HarvestSpd) {
        unitTemplateId = "HarvestSpdBoostUnitTemplate";
        buffText = I2.Loc.ScriptLocalization.Boost.HarvestSpeed;
        timeSecTotal = 180f;
      }
      else if (boostType == BoostConfirmDialog.BoostType.MvSpd) {
        unitTemplateId = "MvSpdBoostUnitTemplate";
        buffText = I2.Loc.ScriptLocalization.Boost.MovementSpeed;
        timeSecTotal = 180f;
      }

      dialog.unitInfo.Initialize(game, gameView, unitTemplateId);
      dialog.buffText.SetText(buffText);
      dialog.timeText.SetText(global::TimeUtil.GetTimeSpanString(System.TimeSpan.FromSeconds(timeSecTotal), global::TimeUtil.TimeSpanFormat.Min));
    }

    public static void OnClose(GardenGame game, GardenGameView gameView, BoostConfirmDialog dialog) {
      // The request is sent on every close, so the status set by the click handlers, or None,
      // decides what the model gets.
      RequestBoostClaim(game, gameView, dialog);
    }

    public static void OnClaimButtonClick(GardenGame game, GardenGameView gameView, BoostConfirmDialog dialog) {
      dialog.BoostStatus = BoostConfirmDialog.BoostState.Claim;
      dialog.RequestClose();
    }

    public static void OnPremiumClaimButtonClick(GardenGame game, GardenGameView gameView, BoostConfirmDialog dialog) {
      // The status is set and the dialog closed only when the gem cost can be paid; otherwise the
      // dialog stays open with its status unchanged.
      if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, dialog.gemClaimButton.Cost, null)) {
        dialog.BoostStatus = BoostConfirmDialog.BoostState.PremiumClaim;
        dialog.RequestClose();
      }
    }

    private static void RequestBoostClaim(GardenGame game, GardenGameView gameView, BoostConfirmDialog dialog) {
      if (dialog.Type == BoostConfirmDialog.BoostType.HarvestSpd) {
        gameView.ViewEventHarvestSpdBoostRequested?.Invoke(EventDataPool.instance.GetViewEventHarvestSpdBoostRequestedData((int)dialog.BoostStatus));
      }
      else if (dialog.Type == BoostConfirmDialog.BoostType.MvSpd) {
        gameView.ViewEventMvSpdBoostRequested?.Invoke(EventDataPool.instance.GetViewEventMvSpdBoostRequestedData((int)dialog.BoostStatus));
      }
    }
  }
}
