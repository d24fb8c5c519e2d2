/*
 * A delayed scroller whose data is the StaffIds list. StaffManageScrollerController sets it up,
 * chooses the starting index and fills each cell. The scroller counts lines, not staff, so cell
 * count and size come from the line helpers, while the data count is the number of ids.
 */
using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The staff list in settings order, several staff a line; a selected staff is passed on through OnStaffSelected.
    /// </summary>
    public partial class StaffManageScroller : DelayScroller
    {
        public Action<string> OnStaffSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public List<string> StaffIds { get; set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            StaffManageScrollerController.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// No list yet counts as zero staff.
        /// </summary>
        public override int GetTotalDataCount() => StaffIds?.Count ?? 0;

        public override int GetInitialScrollToDataIndex() => StaffManageScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);

        /// <summary>
        /// A line view that is not a StaffManageLineCellView reaches the controller as null through
        /// the as cast.
        /// </summary>
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex) => StaffManageScrollerController.InitializeCellView(Game, GameView, this, lineView as StaffManageLineCellView, cellViewObj, dataCellIndex);

        public override int GetNumberOfCells(EnhancedScroller scroller) => GetLineCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => GetLineViewSize();

        /// <summary>
        /// Only dataIndex picks the view; cellIndex is not used.
        /// </summary>
        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);
    }
}
