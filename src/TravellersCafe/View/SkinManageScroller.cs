/*
 * Collects the skin ids of one staff member and lays them out through the DelayScroller base,
 * which groups cells into lines. Initialize must run first, because it fills SkinIds, which every
 * count, lookup and cell setup reads. A lookup turns a skin id into a data index, then into a line
 * and a cell within that line, and only finds the cell when its line is active.
 */
using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The skins of one staff, rarest last, several a line; a tapped skin goes out through onSkinSelected.
    /// </summary>
    public partial class SkinManageScroller : DelayScroller
    {
        public Action<string> onSkinSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public string StaffId { get; private set; }
        public List<string> SkinIds { get; } = new List<string>();

        public void Initialize(CoreGame game, CoreGameView gameView, string staffId)
        {
            Game = game;
            GameView = gameView;
            StaffId = staffId;
            // Clearing first makes a repeat call rebuild the list instead of appending to it.
            SkinIds.Clear();
            // Ids are grouped by rarity in the order EnumUtil.GetValues returns. If it returns A
            // then B, all of the staff's A skins come before any B skin.
            foreach (SkinData.Rarity rarity in EnumUtil.GetValues<SkinData.Rarity>())
            {
                foreach (SkinData skinData in SkinData.GetSkinsByRarity(rarity))
                {
                    if (skinData.staffTemplateId == staffId)
                    {
                        SkinIds.Add(skinData.templateId);
                    }
                }
            }
            DelayScrollerUtil.OnInitialize(this, true, true);
        }

        /// <summary>
        /// Shows a skin's new state in its cell, if the cell is on show.
        /// </summary>
        public void OnSkinUpdated(string skinId)
        {
            // The ?. skips skins that have no active cell.
            GetSkinCellView(skinId)?.Initialize(Game, GameView, SkinData.GetSkinDataById(skinId));
        }

        public SkinManageCellView ScrollTo(string skinId)
        {
            // An unknown id gives -1 from IndexOf, which is passed on to GetIndexByDataIndex. A
            // false result returns null without scrolling.
            int dataIndex = SkinIds.IndexOf(skinId);
            if (!GetIndexByDataIndex(dataIndex, out int lineIndex, out int cellIndex))
            {
                return null;
            }
            // MakeVisible takes the line index, because the scroller's rows are lines, not single
            // skins.
            scroller.MakeVisible(lineIndex);
            return GetSkinCellView(skinId);
        }

        SkinManageCellView GetSkinCellView(string skinId)
        {
            if (!GetIndexByDataIndex(SkinIds.IndexOf(skinId), out int lineIndex, out int cellIndex))
            {
                return null;
            }
            // The active view at lineIndex is a whole line, and cellIndex then picks the skin's
            // cell within it.
            return (scroller.GetActiveCellView(lineIndex) as DelayLineCellView)?.GetCellView<SkinManageCellView>(cellIndex);
        }

        public override int GetTotalDataCount() => SkinIds.Count;

        public override int GetInitialScrollToDataIndex() => 0;

        /// <summary>
        /// dataCellIndex indexes SkinIds directly, so it must be between 0 and SkinIds.Count - 1.
        /// </summary>
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            SkinManageCellView cellView = cellViewObj.GetComponent<SkinManageCellView>();
            string skinId = SkinIds[dataCellIndex];
            cellView.Initialize(Game, GameView, SkinData.GetSkinDataById(skinId));
            // Cells are reused, so old listeners are removed before the new one is added. The
            // lambda captures this cell's skinId, and a cell with no button is skipped.
            cellView.button?.onClick.RemoveAllListeners();
            cellView.button?.onClick.AddListener(() => onSkinSelected?.Invoke(skinId));
        }

        /// <summary>
        /// The scroller counts lines, not skins, and every line has the same size, so the size
        /// ignores dataIndex.
        /// </summary>
        public override int GetNumberOfCells(EnhancedScroller scroller) => GetLineCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => GetLineViewSize();

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);
    }
}
