// Stand-in for Enhanced Grid (echo17.EnhancedUI.EnhancedGrid): a grid that asks its delegate for the cell count, prefabs and contents.
using System;
using System.Collections.Generic;
using System.Linq;
using echo17.EnhancedUI.Helpers;
using UnityEngine;

namespace echo17.EnhancedUI.EnhancedGrid
{
    public interface IEnhancedGridCell
    {
        int DataIndex { get; set; }
    }

    public interface IEnhancedGridDelegate
    {
        int GetCellCount(EnhancedGrid grid);

        GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex);

        void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout);
    }

    public struct CellProperties
    {
        public Vector2 minSize;
        public float expansionWeight;
    }

    /// <summary>Where a cell sits; with no layout engine there is nothing to tell.</summary>
    public class CellLayout
    {
    }

    /// <summary>The row a cell sits in; with no layout engine there is nothing to tell.</summary>
    public class GroupLayout
    {
    }

    /// <summary>
    /// There is no layout engine, so every cell is active and counts as viewable: the grid is one column, cell i at
    /// normalized height 1 - i / (count - 1). Cells are children of the grid, reused per prefab on each recalculation.
    /// </summary>
    public class EnhancedGrid : MonoBehaviour
    {
        public enum EnhancedGridLoopJumpDirection
        {
            Closest
        }

        readonly List<(GameObject prefab, GameObject go)> m_cells = new List<(GameObject, GameObject)>();
        IEnhancedGridDelegate m_delegate;
        int m_count;
        Coroutine m_tween;

        public Vector2 ScrollNormalizedPosition { get; set; } = new Vector2(0f, 1f);

        public void InitializeGrid(IEnhancedGridDelegate gridDelegate)
        {
            m_delegate = gridDelegate;
            RecalculateGrid();
        }

        public void RecalculateGrid()
        {
            List<(GameObject prefab, GameObject go)> free = new List<(GameObject, GameObject)>(m_cells);
            m_cells.Clear();
            m_count = m_delegate?.GetCellCount(this) ?? 0;
            for (int i = 0; i < m_count; i++)
            {
                GameObject prefab = m_delegate.GetCellPrefab(this, i);
                int reuse = free.FindIndex(c => c.prefab == prefab);
                GameObject go = reuse >= 0 ? free[reuse].go : Instantiate(prefab, transform);
                if (reuse >= 0)
                {
                    free.RemoveAt(reuse);
                }
                go.SetActive(true);
                m_cells.Add((prefab, go));
                IEnhancedGridCell cell = go.GetComponent<IEnhancedGridCell>();
                cell.DataIndex = i;
                m_delegate.UpdateCell(this, cell, i, 0, new CellLayout(), new GroupLayout());
            }
            foreach ((GameObject prefab, GameObject go) unused in free)
            {
                unused.go.SetActive(false);
                m_cells.Add(unused);
            }
        }

        public IEnhancedGridCell[] GetActiveCells()
        {
            return m_cells.Where(c => c.go.activeSelf).Select(c => c.go.GetComponent<IEnhancedGridCell>()).ToArray();
        }

        public bool GetIsDataIndexViewable(int dataIndex, bool fullyViewable = true, bool includePadding = true)
        {
            return dataIndex >= 0 && dataIndex < m_count;
        }

        public void JumpToDataIndex(int dataIndex, TweenType loopTweenType = TweenType.immediate, float loopTweenDuration = 0f,
            EnhancedGridLoopJumpDirection loopJumpDirection = EnhancedGridLoopJumpDirection.Closest, TweenType tweenType = TweenType.immediate, float tweenDuration = 0f,
            EnhancedGridLoopJumpDirection jumpDirection = EnhancedGridLoopJumpDirection.Closest, Vector2? centeringOnCellAnchor = null, Vector2? centeringOnGroupAnchor = null,
            Action<EnhancedGrid> doneCallback = null)
        {
            float y = m_count > 1 ? 1f - Mathf.Clamp(dataIndex, 0, m_count - 1) / (float)(m_count - 1) : 1f;
            Vector2 from = ScrollNormalizedPosition, to = new Vector2(from.x, y);
            m_tween = Tween.Run(this, m_tween, tweenType, tweenDuration, t => ScrollNormalizedPosition = Vector2.Lerp(from, to, t), () => doneCallback?.Invoke(this));
        }

        public void JumpToDataIndex(int dataIndex, TweenType loopTweenType, float loopTweenDuration, EnhancedGridLoopJumpDirection loopJumpDirection,
            TweenType tweenType, float tweenDuration, Action<EnhancedGrid> doneCallback, Vector2 anchorPositionInViewport, Vector2 desiredAnchorPosition)
        {
            JumpToDataIndex(dataIndex, loopTweenType, loopTweenDuration, loopJumpDirection, tweenType, tweenDuration, loopJumpDirection, anchorPositionInViewport, desiredAnchorPosition, doneCallback);
        }

        /// <summary>Scrolls only when the cell is not viewable, which in this stand-in is only an index outside the data.</summary>
        public void JumpToMakeDataIndexFullyViewable(int dataIndex, bool includePadding = true, Action<EnhancedGrid> doneCallback = null,
            TweenType loopTweenType = TweenType.immediate, float loopTweenDuration = 0f, TweenType easeType = TweenType.immediate, float tweenDuration = 0f)
        {
            if (GetIsDataIndexViewable(dataIndex, true, includePadding))
            {
                doneCallback?.Invoke(this);
                return;
            }
            JumpToDataIndex(dataIndex, loopTweenType, loopTweenDuration, EnhancedGridLoopJumpDirection.Closest, easeType, tweenDuration, doneCallback: doneCallback);
        }
    }
}
