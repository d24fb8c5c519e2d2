/*
 * Supplies the EnhancedScroller callbacks for the battle pass tier list: one cell per reward tier
 * of the active season, an initial scroll to the tier GetActiveIndex picks, and cells wired to
 * forward unlock and claim requests to the scroller's own events. It also provides scroll helpers
 * that clamp a tier index, a progress refresh that pushes a point value to every active cell, and
 * two index calculations. One finds the first tier that can be claimed or is not yet reached; the
 * other finds the tier after the one the current points reach. BattlePassViewController calls
 * these helpers after purchases, claims and point changes.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using System;
using UnityEngine;

using EnhancedUI;
using LootData = global::LootData;

namespace Miraren.TravellersCafe.View
{
	public static class BattlePassScrollerController
	{
		// ----------------------------------------------
		public static void OnInitialize(CoreGame game, CoreGameView gameView, BattlePassScroller scroller, bool isDelayLoad)
		{
		}

		// ----------------------------------------------
		// EnhancedScroller Handlers
		// ----------------------------------------------

		public static int GetTotalDataCount(CoreGame game, CoreGameView gameView, BattlePassScroller scroller)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetActive();
			// An active season is required here. The data count equals its number of reward tiers.
			return battlePassSeasonData.rewardTiers.Length;
		}

		public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, BattlePassScroller scroller)
		{
			// The first scroll position is based on the stored point total.
			int targetIndex = GetActiveIndex(game, gameView, game.battlePassManager.GetBattlePassPoints(true));
			return targetIndex;
		}

		public static void InitializeCellView(CoreGame game, CoreGameView gameView, BattlePassScroller scroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
		{
			var cellView = cellViewObj.GetComponent<BattlePassItemCellView>();
			// The data index is used directly as the tier index, and the cell starts with the
			// stored points.
			cellView.Initialize(game, gameView, dataCellIndex, game.battlePassManager.GetBattlePassPoints(true));

			// subscribe to cell view events
			cellView.onUnlockTierRequested -= scroller.onUnlockTierRequested;
			// Each handler is removed before it is added, so a cell view that the scroller reuses
			// keeps a single subscription. Without this, one click would raise the scroller event
			// once for every time the cell had been initialized.
			cellView.onUnlockTierRequested += scroller.onUnlockTierRequested;

			cellView.onFreeRewardClaimRequested -= scroller.onFreeRewardClaimRequested;
			cellView.onFreeRewardClaimRequested += scroller.onFreeRewardClaimRequested;

			cellView.onPremRewardClaimRequested -= scroller.onPremRewardClaimRequested;
			cellView.onPremRewardClaimRequested += scroller.onPremRewardClaimRequested;
		}

		// ----------------------------------------------

		public static void ScrollTo(CoreGame game, CoreGameView gameView, BattlePassScroller scroller, int rewardTierIndex, Action doneCallback)
		{
			var active = BattlePassSeasonData.GetActive();
			// The requested index is clamped to the range 0 through the tier count before the
			// scroller jumps to it.
			var index = Mathf.Clamp(rewardTierIndex, 0, active.rewardTiers.Length);

			scroller.scroller.JumpToDataIndex(index, 0.9f, 1f, true, scroller.scroller.snapTweenType, scroller.scroller.snapTweenTime, doneCallback);
		}

		public static void ScrollToIfNotVisible(CoreGame game, CoreGameView gameView, BattlePassScroller scroller, int rewardTierIndex, Action doneCallback)
		{
			var active = BattlePassSeasonData.GetActive();
			var index = Mathf.Clamp(rewardTierIndex, 0, active.rewardTiers.Length);

			// When the cell is already visible nothing scrolls, and doneCallback is not invoked.
			if (!scroller.scroller.IsCellVisible(index))
			{
				scroller.scroller.MakeVisible(index, scroller.scroller.snapTweenType, scroller.scroller.snapTweenTime, doneCallback);
			}
		}

		public static void UpdateProgress(CoreGame game, CoreGameView gameView, BattlePassScroller scroller, int battlePassPoint)
		{
			// Only the cell views the scroller currently holds are updated. Cells created later
			// get their points in InitializeCellView. The tier cell is read as child 0 of each
			// line view.
			var list = scroller.scroller.GetAllActiveCellViews();
			for (int i = 0; i < list.Count; i++)
			{
				(list[i] as DelayLineCellView).GetCellView<BattlePassItemCellView>(0).UpdateProgress(battlePassPoint);
			}
		}

		// ----------------------------------------------

		public static int GetActiveIndex(CoreGame game, CoreGameView gameView, int battlePassPoints)
		{
			if (game.battlePassManager == null)
			{
				// With no manager, the list starts at tier 0.
				return 0;
			}

			var battlePassSeasonData = BattlePassSeasonData.GetActive();

			var isPurchased = game.battlePassManager.GetPremiumLvl(true) > 0;

			// if free track is lagging behind, start from free track, or even just start from start
			var lastClaimedindex = game.battlePassManager.GetFreeClaimed(true);
			// Per the checks below, these are the index of the last claimed tier on each track,
			// and a negative value means nothing is claimed yet.
			var lastUnlockClaimedIndex = game.battlePassManager.GetPremClaimed(true);

			// The search starts at the lower of the two claimed indexes, so the track that is
			// further behind is checked first. Negative values clamp to 0.
			int startIndex = Mathf.Min(lastClaimedindex, lastUnlockClaimedIndex);
			if (startIndex < 0)
			{
				startIndex = 0;
			}

			bool foundReward = false;
			int resultIndex = startIndex;

			// 1. find first reward that can be claimed
			for (int i = startIndex; i < battlePassSeasonData.rewardTiers.Length; i++)
			{
				var pointReq = battlePassSeasonData.rewardTiers[i].req;
				if (battlePassPoints >= pointReq)
				{
					// already claimed, need to find next
					if (i <= lastClaimedindex && (!isPurchased || i <= lastUnlockClaimedIndex))
					{
						continue;
					}

					foundReward = true;
					resultIndex = i;
					break;
				}
				else
				{
					// The first tier the points do not reach ends the search without a claimable
					// find.
					resultIndex = i;
					break;
				}
			}

			// 2.1 all reward claimed, so last reward is the furtherest that can be reach, 
			if (!foundReward && resultIndex < battlePassSeasonData.rewardTiers.Length - 1)
			{
				// we need to center the scroller next cell (next cell on the map that we must clear)
				resultIndex++;
			}

			// 2.2. not all reward claimed, so first unclaimed reward can be reach.

			return resultIndex;
		}

		public static int GetLastUnlockedIndex(CoreGame game, CoreGameView gameView, int battlePassPoints)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetActive();

			if (battlePassSeasonData != null)
			{
				// This is the tier after the one the points reach, capped at the last tier. With
				// no active season it returns 1.
				int index = battlePassSeasonData.GetRewardIndexByPoints(battlePassPoints) + 1;
				if (index >= battlePassSeasonData.rewardTiers.Length)
					index = battlePassSeasonData.rewardTiers.Length - 1;
				return index;
			}
			return 1;
		}
	}
}
