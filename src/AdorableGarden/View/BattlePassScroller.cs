/*
 * Lists a battle pass's reward tiers in a GridScroller. Initialize stores the game, view and pass
 * id, lets BattlePassScrollerExt apply the delay-load and keep-position options, and then calls
 * Build. The grid overrides for data, prefab, cell count and cell updates, along with the scroll
 * and progress calls, all forward to the helper with the stored references. The three Action<int>
 * fields are the scroller's outward callbacks for claim and unlock requests.
 */
using System;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The reward tiers of a battle pass, one cell per tier; the cells' claim and unlock requests
    /// go on through the scroller's own callbacks (BattlePassScrollerExt).
    /// </summary>
    public class BattlePassScroller : GridScroller
    {
        public EnhancedGridCell cellViewPrefab;
        public string BattlePassId;
        public Action<int> onFreeRewardClaimRequested;
        public Action<int> onPremRewardClaimRequested;
        public Action<int> onUnlockTierRequested;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassId = battlePassId;
            BattlePassScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
            // Runs last, after the fields and the helper's options are set, because any override
            // it reaches forwards those stored values.
            Build();
        }

        protected override void InitializeData() => BattlePassScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize() => BattlePassScrollerExt.OnPostInitialize(game, gameView, this);

        public void UpdateProgress(int curBattlePassPoint) => BattlePassScrollerExt.UpdateProgress(game, gameView, this, curBattlePassPoint);

        public void ScrollTo(int rewardTierIndex, Action doneCallback) => BattlePassScrollerExt.ScrollTo(game, gameView, this, rewardTierIndex, doneCallback);

        public void ScrollToIfNotVisible(int rewardTierIndex, Action doneCallback) => BattlePassScrollerExt.ScrollToIfNotVisible(game, gameView, this, rewardTierIndex, doneCallback);

        public BattlePassItemCellView GetCellView(int rewardTierIndex) => BattlePassScrollerExt.GetCellView(game, gameView, this, rewardTierIndex);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => BattlePassScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => BattlePassScrollerExt.GetCellCount(game, gameView, this, grid);

        /// <summary>
        /// dataIndex picks the tier, and the other layout arguments come from the grid and are
        /// passed on unchanged.
        /// </summary>
        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => BattlePassScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
