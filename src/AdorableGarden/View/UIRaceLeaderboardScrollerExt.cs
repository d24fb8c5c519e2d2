/*
 * Supplies an EnhancedGrid leaderboard from scroller.Entries and keeps the player's row reachable.
 * GetCellCount, GetCellPrefab and UpdateCell feed the grid, and OnInitialize toggles the non-empty
 * panel. OnPostInitialize snaps to the player's row, while ScrollToSelf animates there as a
 * coroutine. The player's row is found by matching entry.pid with the player id, and it can use a
 * separate prefab. Refresh re-runs Initialize with the scroller's stored event id and entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceLeaderboardScrollerExt
    {
        public static void PreInitialize(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller)
        {
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller, bool isDelayLoad)
        {
            if (scroller.notEmptyPanel != null)
            {
                // Emptiness is read from the race manager's entries, not from scroller.Entries, so
                // the panel follows the manager's list even when another array was passed in.
                bool isEmpty = game.auxRaceManager.leaderboardEntries == null || game.auxRaceManager.leaderboardEntries.Length == 0;
                scroller.notEmptyPanel.SetActive(!isEmpty);
            }
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller)
        {
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller)
        {
            scroller.Initialize(game, gameView, scroller.EventId, scroller.Entries, false, false);

        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller)
        {
            int dataIndex = GetSelfDataIndex(game, gameView, scroller);
            // A result of -1 means the player is not in Entries, and no jump happens.
            if (dataIndex >= 0)
            {
                // Jumps with no tween right after initialization, so the player's row is already
                // placed when the grid first appears.
                scroller.enhancedGrid.JumpToDataIndex(dataIndex, TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest, TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest, new Vector2(0f, 0.5f));
            }
        }

        public static IEnumerator ScrollToSelf(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller, float scrollTime = 1f)
        {
            // With no entries the coroutine ends at once.
            if (scroller.Entries == null)
            {
                yield break;
            }

            string playerId = game.GetPlayerId();
            for (int index = 0; index < scroller.Entries.Length; index++)
            {
                dbLeaderboardEntry<Avatar> entry = scroller.Entries[index];
                if (playerId == entry.pid)
                {
                    // No scroll is started when the player's row is already viewable.
                    bool isViewable = scroller.enhancedGrid.GetIsDataIndexViewable(index, true, false);
                    if (!isViewable)
                    {
                        bool isDone = false;
                        // The completion callback sets isDone, and the loop yields one frame at a
                        // time until it does; if the callback never runs, the coroutine keeps
                        // waiting.
                        scroller.enhancedGrid.JumpToDataIndex(index, TweenType.immediate, 0f, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest, TweenType.easeOutQuart, scrollTime, EnhancedGrid.EnhancedGridLoopJumpDirection.Closest, null, null, grid => isDone = true);
                        while (!isDone)
                        {
                            yield return null;
                        }
                    }
                    // The search stops at the first matching entry, whether or not a scroll
                    // happened.
                    break;
                }
            }
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller, int dataIndex)
        {
            // Without entries or a self prefab, every row uses cellPrefab.
            if (scroller.Entries != null && scroller.cellSelfPrefab != null)
            {
                dbLeaderboardEntry<Avatar> entry = scroller.Entries[dataIndex];
                string playerId = game.GetPlayerId();
                if (entry.pid == playerId)
                {
                    return scroller.cellSelfPrefab;
                }
            }

            return scroller.cellPrefab;
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller, EnhancedGrid grid)
        {
            if (scroller.Entries == null)
            {
                return 0;
            }
            return scroller.Entries.Length;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            // The as cast requires the grid's cell to be a UIRaceLeaderboardCell; any other type
            // gives null and the next line throws.
            UIRaceLeaderboardCell raceCell = cell as UIRaceLeaderboardCell;
            raceCell.Initialize(game, gameView, scroller.EventId, scroller.Entries[dataIndex]);
        }

        private static int GetSelfDataIndex(BaseGame game, BaseGameView gameView, UIRaceLeaderboardScroller scroller)
        {
            if (scroller.Entries != null)
            {
                string playerId = game.GetPlayerId();
                for (int index = 0; index < scroller.Entries.Length; index++)
                {
                    // Returns the first matching index, or -1 when Entries is null or holds no
                    // match.
                    if (scroller.Entries[index].pid == playerId)
                    {
                        return index;
                    }
                }
            }
            return -1;
        }
    }
}
