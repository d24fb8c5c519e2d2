/*
 * The battle pass tier list is a delayed-load scroller with one line per reward tier. Its data
 * counts, scroll targets and cell setup come from BattlePassScrollerController, and line creation
 * comes from DelayScrollerUtil. Initialize stores the game, lets the controller prepare, makes
 * itself the scroller's delegate and then loads the lines. Unlock and claim requests from the
 * cells leave through the three on... actions, which the owner sets before Initialize.
 */
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The battle pass tier list, one line per reward tier; the tier requests of its cells are passed
    /// on through the on... actions.
    /// </summary>
    public partial class BattlePassScroller : DelayScroller
    {
        public Action<int> onUnlockTierRequested;
        public Action<int> onFreeRewardClaimRequested;
        public Action<int> onPremRewardClaimRequested;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, bool isDelayLoad)
        {
            Game = game;
            GameView = gameView;
            // The controller prepares before loading starts, because loading calls back into
            // GetTotalDataCount and InitializeCellView.
            OnInitialize(isDelayLoad);
            // A delegate that is already set is kept, so this scroller becomes the data source
            // only when none is set.
            if (scroller.Delegate == null)
            {
                scroller.Delegate = this;
            }
            // The second argument is true here, while the barn list passes false.
            DelayScrollerUtil.OnInitialize(this, true, isDelayLoad);
        }

        public void Unload() => DelayScrollerUtil.OnUnload(this);

        public void UpdateProgress(int battlePassPoint) => BattlePassScrollerController.UpdateProgress(Game, GameView, this, battlePassPoint);

        public void OnInitialize(bool isDelayLoad) => BattlePassScrollerController.OnInitialize(Game, GameView, this, isDelayLoad);
        public override int GetTotalDataCount() => BattlePassScrollerController.GetTotalDataCount(Game, GameView, this);
        public override int GetInitialScrollToDataIndex() => BattlePassScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex) => BattlePassScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);
        /// <summary>
        /// doneCallback is handed to the controller, which decides when the scroll is finished.
        /// </summary>
        public void ScrollTo(int rewardTierIndex, Action doneCallback) => BattlePassScrollerController.ScrollTo(Game, GameView, this, rewardTierIndex, doneCallback);
        public void ScrollToIfNotVisible(int rewardTierIndex, Action doneCallback) => BattlePassScrollerController.ScrollToIfNotVisible(Game, GameView, this, rewardTierIndex, doneCallback);

        /// <summary>
        /// Each tier takes one line, so the cell count equals the data count.
        /// </summary>
        public override int GetNumberOfCells(EnhancedScroller scroller) => GetTotalDataCount();

        /// <summary>
        /// Every line has the height of the line prefab, whatever the tier.
        /// </summary>
        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => lineViewPrefab.GetComponent<RectTransform>().rect.height;

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);
    }
}
