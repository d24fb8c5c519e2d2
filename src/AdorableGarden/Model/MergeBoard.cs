/*
 * Holds a grid of merge items, indexed as rows[y][x] with null for an empty cell, plus a uuid
 * lookup table. SetBoard rebuilds the table from the non-null cells, and RegisterMergeItem and
 * UnregisterMergeItem change it one item at a time. Items are read by coordinate, by uuid through
 * the table, or by scanning the grid, and the scan in FindClosestVacantLoc also backs IsFull.
 * SetBoardItem writes the grid only, so the uuid table changes only through those three calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The merge board: rows of cells (rows[y][x], null when empty) and every item created for it,
    /// by uuid.
    /// </summary>
    public class MergeBoard
    {
        public List<MergeItem[]> rows = new List<MergeItem[]>();
        /// <summary>
        /// Keyed by uuid, so registering a second item with the same uuid replaces the first.
        /// </summary>
        private Dictionary<uint, MergeItem> itemsByUuid = new Dictionary<uint, MergeItem>();

        public bool IsInit()
        {
            return rows.Count > 0;
        }

        public void SetBoard(List<MergeItem[]> board)
        {
            // The given list is kept by reference, not copied, so later changes to it show on the
            // board.
            rows = board;
            // Cleared first so that items from the previous board can no longer be found by uuid.
            itemsByUuid.Clear();
            foreach (MergeItem item in GetAll())
            {
                RegisterMergeItem(item);
            }
        }

        public Vector2Int GetDimensions()
        {
            // Width is taken from the first row only, and a board with no rows reports (0, 0).
            return rows.Count == 0 ? new Vector2Int(0, 0) : new Vector2Int(rows[0].Length, rows.Count);
        }

        public void RegisterMergeItem(MergeItem item)
        {
            itemsByUuid[item.uuid] = item;
        }

        public void UnregisterMergeItem(MergeItem item)
        {
            itemsByUuid.Remove(item.uuid);
        }

        public MergeItem GetBoardItem(int x, int y)
        {
            // Checks against each row's own length, so negative or out-of-range coordinates give
            // null instead of throwing.
            if (y < 0 || y >= rows.Count || x < 0 || x >= rows[y].Length)
            {
                return null;
            }
            return rows[y][x];
        }

        public void SetBoardItem(int x, int y, MergeItem item)
        {
            // There is no bounds check here, so coordinates outside the grid throw from the list
            // or array indexer.
            rows[y][x] = item;
        }

        public MergeItem GetBoardItemByUuid(uint uuid)
        {
            MergeItem item;
            return itemsByUuid.TryGetValue(uuid, out item) ? item : null;
        }

        /// <summary>
        /// Where the item lies, or (-1, -1) when it is not on the board.
        /// </summary>
        public Vector2Int GetItemCoordinate(uint uuid)
        {
            for (int y = 0; y < rows.Count; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    // Scans in row order and returns the first cell whose uuid matches.
                    if (rows[y][x] != null && rows[y][x].uuid == uuid)
                    {
                        return new Vector2Int(x, y);
                    }
                }
            }
            return new Vector2Int(-1, -1);
        }

        public IEnumerable<MergeItem> GetAll()
        {
            foreach (MergeItem[] row in rows)
            {
                foreach (MergeItem item in row)
                {
                    if (item != null)
                    {
                        yield return item;
                    }
                }
            }
        }

        public bool IsFull()
        {
            // Any empty cell gives a location with x >= 0, so only a board with no rows or no null
            // cells returns (-1, -1) and counts as full.
            return FindClosestVacantLoc(null, new Vector2Int(0, 0)).x < 0;
        }

        /// <summary>
        /// The empty cell nearest to pos (ties go to the first in row order), or (-1, -1) when the
        /// board is full.
        /// </summary>
        public Vector2Int FindClosestVacantLoc(BaseGame game, Vector2Int pos)
        {
            Vector2Int best = new Vector2Int(-1, -1);
            int bestDist = int.MaxValue;
            for (int y = 0; y < rows.Count; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    // This is the squared Euclidean distance: from pos (1, 1), the cells (0, 0)
                    // and (2, 2) both score 2.
                    int dist = (x - pos.x) * (x - pos.x) + (y - pos.y) * (y - pos.y);
                    // The strict less-than keeps the earlier cell on a tie, so in that example (0,
                    // 0) wins because row 0 is scanned first.
                    if (rows[y][x] == null && dist < bestDist)
                    {
                        bestDist = dist;
                        best = new Vector2Int(x, y);
                    }
                }
            }
            return best;
        }
    }
}
