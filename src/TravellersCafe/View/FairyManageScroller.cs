/*
 * A scrollable list of fairies that keeps the ids it shows in FairyIds and hands every decision to
 * FairyManageScrollerController: the first contents, focus handling, cell setup, the starting
 * position, scrolling to a fairy and reacting to a changed fairy. Each call passes the game, the
 * game view and this scroller. Initialize must run first. It stores the game view and the parent
 * overlay, and OnInitialize then stores the game before the controller is called, so the
 * controller sees all three set. Cell count and cell size come from the base class's line helpers.
 */
using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The fairy list of the fairy overlay, in the order FairyManageScrollerController sorts it; a selected
    /// fairy is passed on through OnFairySelected. While the overlay is not in front, updates only mark it dirty.
    /// </summary>
    public partial class FairyManageScroller : DelayScroller
    {
        /// <summary>
        /// This is a plain public delegate field, not an event, so any holder can replace it or
        /// invoke it. It stays null until something assigns it.
        /// </summary>
        public Action<string> OnFairySelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public FairyManageOverlay ParentView { get; private set; }
        /// <summary>
        /// While nothing has filled this list, it can be null. GetTotalDataCount then reports 0, so
        /// the scroller shows an empty list instead of throwing.
        /// </summary>
        public List<string> FairyIds { get; set; }
        public bool IsDirty { get; set; }

        public void Initialize(CoreGame game, CoreGameView gameView, FairyManageOverlay parentView)
        {
            GameView = gameView;
            ParentView = parentView;
            // GameView and ParentView are set before OnInitialize, so the controller call inside
            // it can already read them.
            OnInitialize(game);
        }

        public void OnInitialize(CoreGame game)
        {
            Game = game;
            FairyManageScrollerController.OnInitialize(game, this);
        }

        public void OnFocus() => FairyManageScrollerController.OnFocus(Game, this);

        public override int GetTotalDataCount() => FairyIds?.Count ?? 0;

        public override int GetInitialScrollToDataIndex() => FairyManageScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);

        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex) => FairyManageScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);

        /// <summary>
        /// Scroller cells are lines, not single fairies. Every line has the size from
        /// GetLineViewSize, and dataIndex is not used.
        /// </summary>
        public override int GetNumberOfCells(EnhancedScroller scroller) => GetLineCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => GetLineViewSize();

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);

        public FairyManageCellView ScrollTo(string fairyId) => FairyManageScrollerController.ScrollTo(Game, GameView, this, fairyId);

        public void OnFairyUpdated(string fairyId) => FairyManageScrollerController.OnFairyUpdated(Game, GameView, this, fairyId);
    }
}
