/*
 * Binds the battle pass reward tiers to an EnhancedGrid. The grid asks for the cell count (one per
 * reward tier) and the prefab, then calls UpdateCell to fill each recycled cell with its tier and
 * the current points. After initialization the grid jumps to the index chosen by GetActiveIndex
 * from the claim state and the points. UpdateProgress pushes new point totals only into cells that
 * are currently active. Claim and unlock requests from the cells reach callers through the
 * scroller's own delegates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Miraren.UI;
using I2.Loc;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using System.Linq;

namespace Miraren.AdorableGarden.View {
  public static class BattlePassScrollerExt {
    public static void OnInitialize(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, bool isDelayLoad, bool isKeepPosition) {
    }

    public static void OnPostInitialize(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller) {
      // Goto current
      int curIndex = GetActiveIndex(game, gameView, scroller.BattlePassId, game.battlePassManager.GetBattlePassPoints());
      scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(curIndex, false);
    }

    public static void InitializeData(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller) {

    }

    /// <summary>
    /// Cells that are not active receive the current points through UpdateCell when they are shown
    /// again.
    /// </summary>
    public static void UpdateProgress(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, int curBattlePassPoint) {
      foreach (IEnhancedGridCell view in scroller.GetActiveCells()) {
        ((BattlePassItemCellView)view).UpdateProgress(curBattlePassPoint);
      }
    }

    public static void ScrollTo(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, int rewardTierIndex, Action doneCallback) {
      var def = BattlePassDef.GetById(scroller.BattlePassId);
      // When the definition or its tiers are missing, nothing scrolls and doneCallback is never
      // invoked.
      if (def?.rewardTiers != null) {
        int safeIndex = Mathf.Clamp(rewardTierIndex, 0, def.rewardTiers.Length);
        // The grid's callback is wrapped so that callers receive a plain Action once the jump
        // finishes.
        scroller.enhancedGrid.JumpToDataIndex(safeIndex, TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest, TweenType.easeOutQuart , 1.5f, doneCallback: grid => {
            doneCallback?.Invoke();
          }, 
          anchorPositionInViewport: new Vector2(0f, 0.9f),
          desiredAnchorPosition: new Vector2(0.5f, 1f));
      }
    }

    public static void ScrollToIfNotVisible(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, int rewardTierIndex, Action doneCallback) {
      var def = BattlePassDef.GetById(scroller.BattlePassId);
      int safeIndex = Mathf.Clamp(rewardTierIndex, 0, def.rewardTiers.Length);

      // Moves the grid only as far as needed to make the tier fully visible, using a 0.25 s
      // ease-out, and passes completion on to doneCallback.
      scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(safeIndex, false, easeType: TweenType.easeOutQuad, tweenDuration: 0.25f, doneCallback: grid => {
        doneCallback?.Invoke();
      });
    }

    public static BattlePassItemCellView GetCellView(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, int rewardTierIndex) {
      // The as cast yields null when the returned cell is not a BattlePassItemCellView, so callers
      // must check for null.
      return scroller.GetActiveCellByDataIndex(rewardTierIndex) as BattlePassItemCellView;
    }

    public static EnhancedGridCell GetCellPrefab(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, int dataIndex) {
      return scroller.cellViewPrefab;
    }

    public static int GetCellCount(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, EnhancedGrid grid) {
      // A missing definition gives zero cells, which leaves the grid empty.
      var def = BattlePassDef.GetById(scroller.BattlePassId);
      if (def?.rewardTiers != null) {
        return def.rewardTiers.Length;
      }
      return 0;
    }

    /// <summary>
    /// Cells are recycled, so each call initializes the cell again for this dataIndex. Each handler
    /// is removed before it is added, so a reused cell holds exactly one subscription per scroller
    /// delegate.
    /// </summary>
    public static void UpdateCell(Model.GardenGame game, GardenGameView gameView, BattlePassScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) {
      ((BattlePassItemCellView)cell).Initialize(game, gameView, scroller.BattlePassId, dataIndex, game.battlePassManager.GetBattlePassPoints());

      ((BattlePassItemCellView)cell).onUnlockTierRequested -= scroller.onUnlockTierRequested;
      ((BattlePassItemCellView)cell).onUnlockTierRequested += scroller.onUnlockTierRequested;
      ((BattlePassItemCellView)cell).onFreeRewardClaimRequested -= scroller.onFreeRewardClaimRequested;
      ((BattlePassItemCellView)cell).onFreeRewardClaimRequested += scroller.onFreeRewardClaimRequested;
      ((BattlePassItemCellView)cell).onPremRewardClaimRequested -= scroller.onPremRewardClaimRequested;
      ((BattlePassItemCellView)cell).onPremRewardClaimRequested += scroller.onPremRewardClaimRequested;
    }

    // Returns data index based on battle pass points
    public static int GetActiveIndex(Model.GardenGame game, GardenGameView gameView, string battlePassId, int battlePassPoints) {
      // Without a manager, the list starts at the first tier.
      if (game.battlePassManager == null) {
        return 0;
      }

      Template.BattlePassDef def = Template.BattlePassDef.GetById(battlePassId);
      bool isPremBPPurchased = game.battlePassManager.GetPremiumLvl() > 0;

      int claimedFreeIndex  = game.battlePassManager.GetFreeClaimed();
      int claimedPremIndex  = game.battlePassManager.GetPremClaimed();
      
      // The scan starts at the lower of the two claim indices, and Max turns a negative claim
      // index into tier 0.
      int claimedLowestTierIndex = Mathf.Min(claimedFreeIndex, claimedPremIndex);
      claimedLowestTierIndex = Mathf.Max(0, claimedLowestTierIndex);

      bool needToClaim = false;
      int activeIndex = claimedLowestTierIndex;
      for (int i = claimedLowestTierIndex; i < def.rewardTiers.Length; i++) {
        Template.BattlePassRewardTier tier = def.rewardTiers[i];

        // If BP Point is larger or equal to tier requirement
        if (battlePassPoints >= tier.req) {
          // BattlePass points is completed - but chest is not claimed yet
          if (i <= claimedFreeIndex && (!isPremBPPurchased || i <= claimedPremIndex)) {
            // Skips tiers that are reached and fully claimed: the free reward is claimed, and the
            // premium reward is also claimed when premium is owned.
            continue;
          }

          // Example with reqs [0,10,20,30,40], 25 points, premium owned, free claimed through 2
          // and premium through 1: the scan starts at 1, skips tier 1, and stops at tier 2, which
          // still needs its premium claim.
          needToClaim = true;
          activeIndex = i;
          break;
        }
        else {
          // BattlePass is INCOMPLETE
          activeIndex = i;
          // The first unreached tier ends the scan, and the step below then advances one more
          // tier.
          break;
        }
      }

      // Example with the same reqs and 25 points, no premium and free claimed through 2: tiers 1
      // and 2 are skipped and tier 3 is unreached, so 3 becomes 4. The result is never pushed past
      // the last tier.
      if (!needToClaim && activeIndex < def.rewardTiers.Length - 1) {
        activeIndex++;
      }

      return activeIndex;
    }

    public static int GetLastUnlockedIndex(Model.GardenGame game, GardenGameView gameView, string battlePassId, int battlePassPoints) {
      Template.BattlePassDef def = Template.BattlePassDef.GetById(battlePassId);
      if(def != null) {
        // The result is one past the index returned for these points and is capped at the last
        // tier; with 5 tiers, a returned 2 gives 3 and a returned 4 gives 4.
        int index = def.GetRewardIndexByPoints(battlePassPoints) + 1;
        if(index >= def.rewardTiers.Length) {
          index = def.rewardTiers.Length - 1;
        }
        return index;
      }
      
      // Falls back to index 1 when the definition is missing.
      return 1;
    }

    #region Private
    #endregion
  }
}
