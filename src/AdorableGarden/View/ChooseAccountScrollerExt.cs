/*
 * Backs the account picker's grid. InitializeData stores the current pid and copies the players
 * into Players, newest updatedAt first, and the grid callbacks read that list by data index. After
 * the grid is built, OnPostInitialize jumps straight to the current account if it is off screen.
 * Selecting a cell moves the selection mark between visible cells, updates CurPid and passes the
 * pid on through the scroller's onSelected.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.View;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    public static class ChooseAccountScrollerExt
    {
        public static void OnInitialize(ChooseAccountScroller scroller, bool isDelayLoad)
        {
        }

        public static void OnPostInitialize(ChooseAccountScroller scroller)
        {
            if (!string.IsNullOrEmpty(scroller.CurPid))
            {
                var dataIndex = GetDataIndexByPid(scroller, scroller.CurPid);
                // The jump is immediate, with no tween, and picks the closest direction on both
                // axes.
                if (!scroller.enhancedGrid.GetIsDataIndexViewable(dataIndex, false, false))
                {
                    scroller.enhancedGrid.JumpToDataIndex(
                        dataIndex,
                        TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest,
                        TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest);
                }
            }
        }

        public static void InitializeData(ChooseAccountScroller scroller, List<dbPlayer> players, string curPid)
        {
            scroller.CurPid = curPid;

            scroller.Players.Clear();
            if (players != null)
            {
                foreach (var player in players)
                {
                    var added = false;
                    // Insertion sort: each player goes before the first entry it is strictly newer
                    // than. For example, updatedAt 5, 9, 7 yields 9, 7, 5, and equal times keep
                    // arrival order because a tie falls through to a later slot or the end.
                    for (int i = 0; i < scroller.Players.Count; i++)
                    {
                        if (player.updatedAt > scroller.Players[i].updatedAt)
                        {
                            scroller.Players.Insert(i, player);
                            added = true;
                            break;
                        }
                    }

                    if (!added)
                    {
                        scroller.Players.Add(player);
                    }
                }
            }
        }

        public static int GetCellCount(ChooseAccountScroller scroller, EnhancedGrid grid)
        {
            return scroller.Players?.Count ?? 0;
        }

        public static void UpdateCell(ChooseAccountScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            (cell as ChooseAccountCell).Initialize(scroller.Players[dataIndex], scroller.CurPid);

            (cell as ChooseAccountCell).onSelected = null;
            (cell as ChooseAccountCell).onSelected += pid => { OnCellSelected(scroller, pid); };
        }

        public static Miraren.UI.EnhancedGridCell GetCellPrefab(ChooseAccountScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        ////////////////////
        // Event handlers
        ////////////////////

        private static void OnCellSelected(ChooseAccountScroller scroller, string pid)
        {
            // Re-selecting the current pid skips the visual swap but still raises onSelected. Rows
            // without an active cell are not touched here, and they pick up the new CurPid when
            // UpdateCell binds them.
            if (scroller.CurPid != pid)
            {
                var prevCell = GetCellByPid(scroller, scroller.CurPid);
                prevCell?.SetIsSelected(false);

                scroller.CurPid = pid;

                var curCell = GetCellByPid(scroller, pid);
                curCell?.SetIsSelected(true);
            }

            scroller.onSelected?.Invoke(pid);
        }

        ////////////////////
        // Helper methods
        ////////////////////

        private static int GetDataIndexByPid(ChooseAccountScroller scroller, string pid)
        {
            // The search runs only when CurPid is set, even when another pid is requested, and
            // returns -1 when nothing matches.
            if (!string.IsNullOrEmpty(scroller.CurPid))
            {
                for (var i = 0; i < scroller.Players.Count; i++)
                {
                    if (scroller.Players[i].pid == pid)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        private static ChooseAccountCell GetCellByPid(ChooseAccountScroller scroller, string pid)
        {
            var dataIndex = GetDataIndexByPid(scroller, pid);
            if (dataIndex >= 0)
            {
                // Null when that row has no active cell.
                return scroller.GetActiveCellByDataIndex(dataIndex) as ChooseAccountCell;
            }

            return null;
        }
    }
}
