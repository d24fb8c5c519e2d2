/*
 * Drives the grid that lists a chapter's subchapters as prestige cells in reverse order, plus one
 * extra cell at data index 0 before them. Initialize stores the chapter template that every other
 * callback reads, so it must run first. After setup the grid jumps to the current subchapter's
 * cell. Soft-currency, floor level and floor perk events refresh only that cell.
 */
using DG.Tweening;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class GardenPrestigeScrollerExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller)
        {
            // Chapter template
            ChapterTemplate chapterTemplate = ChapterTemplate.GetChapterByIndex(game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterIndex));
            scroller.ChapterTemplate = chapterTemplate;
        }

        public static void OnPostInitialize(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller)
        {
            // Scroll to current subchapter
            int dataIndex = GetCurrentSubChapterDataIndex(game, scroller);
            // Jumps immediately with no tween and centres the target cell in the viewport.
            scroller.enhancedGrid.JumpToDataIndex(dataIndex, TweenType.immediate, 0f, default(EnhancedGrid.EnhancedGridLoopJumpDirection), TweenType.immediate, 0f, default(EnhancedGrid.EnhancedGridLoopJumpDirection), new Vector2(0.5f, 0.5f));
        }

        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, ModelEventResourceUpdatedData eventData)
        {
            // Only soft currency affects whether the current cell can prestige, so other resources
            // are ignored.
            if (eventData.specType == SpecType.SoftCurrency)
            {
                RefreshCurrentCell(game, scroller);
            }
        }

        public static void OnModelEventFloorLvlUp(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, ModelEventFloorLvlUpData eventData)
        {
            RefreshCurrentCell(game, scroller);
        }

        public static void OnModelEventFloorPerkLvlUp(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, ModelEventFloorPerkLvlUpData eventData)
        {
            RefreshCurrentCell(game, scroller);
        }

        public static EnhancedGridCell GetCellPrefab(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, int dataIndex)
        {
            // Data index 0 is the extra leading cell and uses its own prefab.
            if (dataIndex == 0)
            {
                return scroller.lastCellPrefab; // Last Chapter
            }

            return scroller.cellPrefab;
        }

        public static int GetCellCount(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, EnhancedGrid grid)
        {
            // One cell per subchapter plus the leading cell, e.g. 3 subchapters give 4 cells.
            return scroller.ChapterTemplate.GetNumSubChaps() + 1;
        }

        public static void UpdateCell(GardenGame game, GardenGameView gameView, GardenPrestigeScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            // The leading cell needs no data.
            if (dataIndex == 0)
            {
                // Before first chapter covered by last cell
            }
            else
            {
                // Data indexes run top-down while subchapters run bottom-up: with 3 subchapters,
                // index 1 is subchapter 2, index 2 is subchapter 1 and index 3 is subchapter 0.
                int numSubChaps = scroller.ChapterTemplate.GetNumSubChaps();
                (cell as GardenPrestigeCell).Initialize(game, gameView, scroller.ChapterTemplate, numSubChaps - dataIndex);
                (cell as GardenPrestigeCell).ViewEventGardenPrestigeRequested -= scroller.OnViewEventGardenPrestigeRequested;
                (cell as GardenPrestigeCell).ViewEventGardenPrestigeRequested += scroller.OnViewEventGardenPrestigeRequested;
            }
        }

        private static int GetCurrentSubChapterDataIndex(GardenGame game, GardenPrestigeScroller scroller)
        {
            int curSubChap = game.GetCurrentSubChapter();
            // Inverse of the mapping in UpdateCell: current subchapter 0 of 3 gives data index 3.
            return scroller.ChapterTemplate.GetNumSubChaps() - curSubChap;
        }

        private static void RefreshCurrentCell(GardenGame game, GardenPrestigeScroller scroller)
        {
            int dataIndex = GetCurrentSubChapterDataIndex(game, scroller);
            // The cell may be scrolled out of view; then nothing is refreshed, and it is rebuilt
            // through UpdateCell when shown again.
            IEnhancedGridCell cell = scroller.GetActiveCellByDataIndex(dataIndex);
            if (cell is GardenPrestigeCell)
            {
                (cell as GardenPrestigeCell).Refresh();
            }
        }
    }
}
