/*
 * The player's baked breads are shown in lines, with several bread cells placed on the anchors of
 * each line view. The class is the EnhancedScroller's delegate. It works out the number of lines
 * from the game's bread count and fills each line from a pool of cells, emptying anchors past the
 * last bread. A tap on a cell goes through OnBreadCellSelected and out through onBreadSelected
 * with the bread's index, the bread and the cell's world position.
 */
using System;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The player's baked breads, several to a line; a tapped bread goes out through onBreadSelected with its
    /// index, the bread and where it is on screen.
    /// </summary>
    public partial class BreadScroller : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;
        public BreadLineCellView linePrefab;
        public UIObjectPool cellViewPool;

        /// <summary>
        /// Receives the bread index, the bread and the cell's world position; null means taps are
        /// ignored.
        /// </summary>
        public Action<int, Bread, Vector2> onBreadSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// The number of breads per line is the number of anchors on the line prefab and is never
        /// below 1. That keeps the divisions in GetNumberOfCells and GetCellView from dividing by
        /// zero.
        /// </summary>
        int ViewCountPerLine => Mathf.Max(1, linePrefab.anchorCellViews?.Length ?? 1);

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            // A delegate set elsewhere is kept, so this class becomes the data source only when
            // none is set.
            if (scroller.Delegate == null)
            {
                scroller.Delegate = this;
            }
            scroller.ReloadData(true);
        }

        /// <summary>
        /// Waits until the lines of the last reload have been made (the next frame).
        /// </summary>
        public IEnumerator WaitForInitializeDone()
        {
            yield return null;
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // Gives zero lines before Initialize, when no game is stored.
            int breadCount = Game?.CountBreads() ?? 0;
            // Rounds up to whole lines. For example, with 7 breads and 3 per line, (7 + 2) / 3
            // gives 3 lines, and the last line holds one bread.
            return (breadCount + ViewCountPerLine - 1) / ViewCountPerLine;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => linePrefab.GetComponent<RectTransform>().rect.height;

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            var lineView = scroller.GetCellView(linePrefab) as BreadLineCellView;
            int breadCount = Game.CountBreads();
            for (int i = 0; i < lineView.anchorCellViews.Length; i++)
            {
                int breadIndex = dataIndex * ViewCountPerLine + i;
                UIAnchor anchor = lineView.anchorCellViews[i];
                // Anchors past the last bread on a reused line are emptied, so no stale breads
                // remain.
                if (breadIndex >= breadCount)
                {
                    anchor.RemoveChild();
                    continue;
                }
                BreadCellView cellView = anchor.GetChild<BreadCellView>();
                // A cell already on the anchor is reused; only an empty anchor takes a new cell
                // from the pool and adds the click listener.
                if (cellView == null)
                {
                    cellView = cellViewPool.Get<BreadCellView>();
                    cellView.button?.onClick.AddListener(cellView.OnButtonClick);
                    anchor.AddChild(cellView.transform);
                }
                cellView.Initialize(breadIndex, Game.GetBreadByIndex(breadIndex));
                // Set again on every fill, so a reused cell always reports to this scroller.
                cellView.onSelected = OnBreadCellSelected;
            }
            return lineView;
        }

        void OnBreadCellSelected(BreadCellView cellView)
        {
            // The position passed out is the cell's world position, taken as a Vector2.
            onBreadSelected?.Invoke(cellView.BreadIndex, cellView.Bread, cellView.transform.position);
        }
    }
}
