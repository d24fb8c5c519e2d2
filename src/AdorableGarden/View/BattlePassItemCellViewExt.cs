using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
  /// <summary>
  /// Handlers for one reward tier cell. The cell state comes only from the pass template and
  /// battlePassManager, read again on every call.
  /// </summary>
  public static class BattlePassItemCellViewExt {
    public static void Initialize(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView, string battlePassId, int rewardTierIndex, int curBattlePassPoint) {
      InitializeProgress(game, gameView, cellView, rewardTierIndex, curBattlePassPoint);
      // The free call and the premium call each set only their own row's panels, so their order
      // does not matter.
      InitializeItem(game, gameView, cellView, rewardTierIndex, curBattlePassPoint, false);
      InitializeItem(game, gameView, cellView, rewardTierIndex, curBattlePassPoint, true);
    }

    public static void UpdateProgress(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView, int curBattlePassPoint) {
      // Rebuilds the whole cell from its stored id and tier index, so a points change also
      // refreshes the claim states.
      Initialize(game, gameView, cellView, cellView.BattlePassId, cellView.RewardTierIndex, curBattlePassPoint);
    }

    // Every time BPPoint is received
    public static void OnBattlePassPointReceived(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView, int oldValue, int newValue, long timeStamp) {

    }

    /// <summary>
    /// Cells only report the tier index through their events. Unlocking and claiming are handled by
    /// whoever subscribed.
    /// </summary>
    public static void OnUnlockTierButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView) {
      cellView.onUnlockTierRequested?.Invoke(cellView.RewardTierIndex);
    }

    public static void OnFreeClaimButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView) {
      cellView.onFreeRewardClaimRequested?.Invoke(cellView.RewardTierIndex);
    }

    public static void OnPremiumClaimButtonClick(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView) {
      cellView.onPremRewardClaimRequested?.Invoke(cellView.RewardTierIndex);
    }

    #region Private
    // Set progress visuals (to be modified from within cellView)
    // CASES:
    // - tiers completed and revealed: show complete state
    // - active tier revealed: show in progress state
    // - Hidden tier (i.e. prior tier not claimed): show incomplete state
    static void InitializeProgress(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int curBattlePassPoint) {
      Template.BattlePassDef def = Template.BattlePassDef.GetById(cellView.BattlePassId);
      Template.BattlePassRewardTier curReward = def.rewardTiers[rewardTierIndex];
      // lastReward is null for the first tier and nextReward is null for the last, which hides the
      // matching bar below.
      Template.BattlePassRewardTier lastReward = rewardTierIndex > 0 ? def.rewardTiers[rewardTierIndex - 1] : null;
      Template.BattlePassRewardTier nextReward = rewardTierIndex < def.rewardTiers.Length - 1 ? def.rewardTiers[rewardTierIndex + 1] : null;

      int curPoint = curBattlePassPoint;

      // Complete to complete progress: fill in upper progress bar to max
      // Complete to incomplete progress: fill in upper progress bar to half, and don't fill in bottom bar at all
      // Complete to inprogress: fill upper bar to half, and fill in bottom bar to barmax x half
      // InComplete to incomplete progress: fill in current progress to half, and don't fill in bottom bar at all
      // InComplete to inprogress: fill upper bar to barmax * half, and and fill in bottom bar to barmax x half
      // InProgress to InProgress: fill in bottom bar to barmax x half
      // InProgress to Complete: fill in bottom bar to barmax x half
      // Special case: edge to complete - fill only one of the bar
      if (lastReward == null) {
        cellView.topProgressBar.gameObject.SetActive(false);
      }
      else {
        cellView.topProgressBar.gameObject.SetActive(true);
        // The top bar covers the upper half of the gap from the previous tier. With reqs 100 and
        // 200, max is 50 and the threshold is 150, so 170 points fills 20 of 50. Below 150 the
        // value passed is negative.
        float barMaxRange = (curReward.req - lastReward.req) / 2f;
        float threshold = lastReward.req + barMaxRange;
        cellView.topProgressBar.UpdateMaxValue(0, barMaxRange, true);
        cellView.topProgressBar.UpdateValue(0, curPoint - threshold, true);
      }

      if (nextReward == null) {
        cellView.botProgressBar.gameObject.SetActive(false);
      }
      else {
        cellView.botProgressBar.gameObject.SetActive(true);

        // The bottom bar covers the lower half of the gap to the next tier. With reqs 200 and 300,
        // max is 50, so 230 points fills 30.
        float barMaxRange = (nextReward.req - curReward.req) / 2f;
        cellView.botProgressBar.UpdateMaxValue(0, barMaxRange, true);
        cellView.botProgressBar.UpdateValue(0, curPoint - curReward.req, true);
      }

      // The first tier always shows as completed whatever the points. This also guarantees
      // lastReward is non-null in the else branch.
      if (curPoint >= curReward.req || lastReward == null) {
        cellView.completedPanel.SetActive(true);
        cellView.incompletePanel.SetActive(false);
        cellView.inProgressPanel.SetActive(false);
      }
      else {
        cellView.completedPanel.SetActive(false);
        cellView.incompletePanel.SetActive(true);
        cellView.tierNumText.gameObject.SetActive(false);

        // In Progress
        if (curPoint >= lastReward.req) {
          cellView.inProgressPanel.SetActive(true);
          // Shows progress within the gap. With 130 points between reqs 100 and 200, the text
          // reads 30 over 100.
          cellView.progressText.SetText((string)new Localize.StringParamLoc(I2.Loc.ScriptLocalization.Common.CountOverCount, curPoint - lastReward.req, curReward.req - lastReward.req), true);

          if (def.tierUnlockCost != null) {
            cellView.uiUnlockCost.gameObject.SetActive(true);
            cellView.uiUnlockCost.Initialize(game, gameView, def.tierUnlockCost);
            // Restarts the cost animation every time the cell is rebuilt.
            cellView.uiUnlockCost.GetComponent<Animator>()?.SetTrigger("Reset");
          }
          else {
            cellView.uiUnlockCost.gameObject.SetActive(false);
          }
        }
        // Incomplete
        else {
          cellView.inProgressPanel.SetActive(false);
          cellView.uiUnlockCost.gameObject.SetActive(false);
          cellView.tierNumText.gameObject.SetActive(true);
          // Tier numbers are shown 1-based.
          cellView.tierNumText.SetText((rewardTierIndex + 1).ToString(), true);
        }
      }
    }

    // Initialize items display (per tier based on BP task point)
    // Item scroller per tier based on progress (and claimed state when applicable)
    static void InitializeItem(Model.GardenGame game, GardenGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int battlePassPoints, bool isPremium) {
      Template.BattlePassDef def = Template.BattlePassDef.GetById(cellView.BattlePassId);
      Template.BattlePassRewardTier tier = def.rewardTiers[rewardTierIndex];
      // Completion depends only on points, not on claim state.
      bool isComplete = battlePassPoints >= tier.req;

      if (isPremium) {
        if (tier.premItem != null) {
          // Any premium level counts here, basic or elite.
          bool isPremPurchased = game.battlePassManager.GetPremiumLvl(true) > 0;
          int claimedPremTierIndex = game.battlePassManager.GetPremClaimed(true);
          // Claims go strictly in order. If the claimed index is 2, only tier 3 can be claimed and
          // tiers up to 2 show as claimed.
          bool isPremClaimable = isComplete && rewardTierIndex == claimedPremTierIndex + 1;

          SkyAssetSpriteRenderer buttonRenderer = cellView.premClaimButton.buttonGraphic.GetComponent<SkyAssetSpriteRenderer>();

          cellView.premItemPanel.SetActive(true);
          cellView.premChestInfo.Initialize(game, gameView, tier.premItem);
          cellView.premIncompletePanel.SetActive(!isComplete);

          // if purchased, show rewards claim state
          if (isPremPurchased) {
            cellView.premLockedPanel.SetActive(!isComplete);
            cellView.premCompletePanel.SetActive(isPremClaimable);
            cellView.premClaimedPanel.SetActive(rewardTierIndex <= claimedPremTierIndex);
            buttonRenderer.SetAndUpdateSprite(isPremClaimable ? cellView.buttonCanClaimSprite : cellView.buttonNoClaimSprite, null);

            foreach(GameObject claimHighlight in cellView.premCanClaimPanels) {
              claimHighlight.SetActive(isPremClaimable);
            }
            foreach(Animator claimAnim in cellView.premCanClaimAnims) {
              claimAnim.enabled = isPremClaimable;
            }
          }
          // if not premium purchased
          else {
            // Without premium the lock always shows and reached tiers still show complete, but the
            // button keeps the no-claim sprite and no highlight plays.
            cellView.premLockedPanel.SetActive(true);
            cellView.premCompletePanel.SetActive(isComplete);
            cellView.premClaimedPanel.SetActive(false);
            buttonRenderer.SetAndUpdateSprite(cellView.buttonNoClaimSprite, null);

            foreach(GameObject claimHighlight in cellView.premCanClaimPanels) {
              claimHighlight.SetActive(false);
            }
            foreach(Animator claimAnim in cellView.premCanClaimAnims) {
              claimAnim.enabled = false;
            }
          }
        }
        else {
          cellView.premItemPanel.SetActive(false);
        }
      }
      else {
        if (tier.freeItem != null) {
          cellView.freeItemPanel.SetActive(true);
          cellView.freeChestInfo.Initialize(game, gameView, tier.freeItem);

          int claimedTierIndex = game.battlePassManager.GetFreeClaimed(true);
          // The free row uses the same in-order claim rule as premium.
          bool isClaimable = isComplete && rewardTierIndex == claimedTierIndex + 1;

          cellView.freeCompletePanel.SetActive(isClaimable);
          cellView.freeIncompletePanel.SetActive(!isComplete);
          cellView.freeClaimedPanel.SetActive(rewardTierIndex <= claimedTierIndex);

          foreach(GameObject claimHighlight in cellView.freeCanClaimPanels) {
            claimHighlight.SetActive(isClaimable);
          }
        }
        else {
          cellView.freeItemPanel.SetActive(false);
        }
      }
    }
    #endregion
  }
}
