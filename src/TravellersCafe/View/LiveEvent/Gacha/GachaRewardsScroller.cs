/*
 * Reward list for a gacha event season, with several rewards on each line. Initialize stores the
 * game, the view and the overlay, makes this object the scroller's data source if it has none, and
 * then asks the controller to fill Chests. The total count, cell setup and starting position come
 * from the controller, while the line count and line height are worked out here.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    /// <summary>
    /// The list of a gacha event's possible rewards, several to a line.
    /// </summary>
    public class GachaRewardsScroller : DelayScroller
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public GachaRewardsOverlay Overlay { get; private set; }
        public List<LootData.Chest> Chests { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the scroller, its line and the reward cells' pool are made here.
        /// </summary>
        void Awake() => AddBlankParts<DelayLineCellView, GachaRewardCellView>();

        public void Initialize(CoreGame game, CoreGameView gameView, GachaRewardsOverlay overlay, LiveEventSeasonData seasonData)
        {
            Game = game;
            GameView = gameView;
            Overlay = overlay;
            // An existing delegate is kept, so a prefab's own wiring is not overridden, and a
            // repeated Initialize changes nothing here.
            if (scroller.Delegate == null)
            {
                scroller.Delegate = this;
            }
            OnInitialize(seasonData);
        }

        public void OnInitialize(LiveEventSeasonData seasonData) => GachaRewardsScrollerController.OnInitialize(Game, GameView, this, seasonData);
        public override int GetTotalDataCount() => GachaRewardsScrollerController.GetTotalDataCount(Game, GameView, this);
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex) => GachaRewardsScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);
        public override int GetInitialScrollToDataIndex() => GachaRewardsScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);

        public override int GetNumberOfCells(EnhancedScroller scroller)
        {
            // The count is clamped to at least 1, so a line prefab that reports 0 views cannot
            // cause a division by zero below.
            int viewCount = Mathf.Max(1, lineViewPrefab.GetViewCount());
            // This is ceiling division. For example, 7 rewards at 3 per line gives (7 + 2) / 3 = 3
            // lines, 6 rewards give 2 lines, and 0 rewards give 0 lines.
            return (GetTotalDataCount() + viewCount - 1) / viewCount;
        }

        /// <summary>
        /// Every line has the line prefab's own rect height, and dataIndex is not used.
        /// </summary>
        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => lineViewPrefab.GetComponent<RectTransform>().rect.height;

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);
    }
}
