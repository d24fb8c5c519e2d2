/*
 * Fills one battle pass task row: its description, a progress bar of count over target, one reward
 * icon per reward chest, and a three-way status that chooses the visible panels. The progress and
 * completion events update only the bar or the claim panels and leave the reward icons alone. The
 * claim button raises a view event that carries the task's type.
 */
using UnityEngine;
using UnityEngine.UI;
using Miraren.UI;
using I2.Loc;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View {
  public static class BattlePassTaskCellViewExt {
    public static void Initialize(Model.GardenGame game, GardenGameView gameView, BattlePassTaskCellView cellView, Model.BPTask task) {
      cellView.descText.SetText(task.GetDescription());
      cellView.progressBar.UpdateMaxValue(0, task.target);
      cellView.progressBar.UpdateValue(0, task.count);

      // Visuals
      cellView.uiRewardPool.ReleaseAll();
      foreach (Loot.LootChest chest in task.rewards) {
        cellView.uiRewardPool.Get<UIChestInfo>().Initialize(game, gameView, chest);
      }

      // Status 0 means the target is not reached, 1 means reached but unclaimed, and 2 means
      // claimed. Count is checked first, so count 3 with target 5 gives 0 even if isRewardClaimed
      // is set.
      short claimed = 0;
      if (task.count < task.target) {
        claimed = 0;
      }
      else if (task.isRewardClaimed) {
        claimed = 2;
      }
      else {
        claimed = 1;
      }

      bool isStatusNone = claimed == 0;
      foreach (GameObject panel in cellView.notCompletedPanels) {
        if (panel != null) {
          panel.SetActive(isStatusNone);
        }
      }
      bool isStatusComplete = claimed == 1;
      foreach (GameObject panel in cellView.completedPanels) {
        if (panel != null) {
          panel.SetActive(isStatusComplete);
        }
      }
      cellView.claimedPanel.SetActive(claimed == 2);
    }

    public static void OnModelEventBattlePassTaskProgressed(Model.GardenGame game, GardenGameView gameView, BattlePassTaskCellView cellView, Model.BPTask task) {
      cellView.progressBar.UpdateMaxValue(0, task.target);
      cellView.progressBar.UpdateValue(0, task.count);
    }

    public static void OnModelEventBattlePassTaskCompleted(Model.GardenGame game, GardenGameView gameView, BattlePassTaskCellView cellView, Model.BPTask task) {
      // Only the claim panels change here; the bar and the reward icons keep their current state.
      cellView.notClaimedPanel.SetActive(!task.isRewardClaimed);
      cellView.claimedPanel.SetActive(task.isRewardClaimed);
    }

    public static void OnClaimButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassTaskCellView cellView) {
      gameView.ViewEventBattlePassRequestTaskComplete?.Invoke(EventsData.EventDataPool.instance.GetViewEventBattlePassRequestTaskCompleteData(cellView.Task.taskType));
    }


    #region Private

    #endregion
  }
}
