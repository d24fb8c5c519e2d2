// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a list scroller that asks its delegate for the count, sizes and cell views.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        internal int dataIndex;
        internal EnhancedScrollerCellView prefab;
    }

    /// <summary>
    /// There is no layout engine, so every cell is active and visible. ScrollPosition is the distance from the
    /// first cell's start along the list, cells laid end to end at the sizes the delegate gives.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        /// <summary>Kept in the order of echo17.EnhancedUI.Helpers.TweenType, whose easing it uses.</summary>
        public enum TweenType
        {
            immediate,
            easeOutQuad
        }

        public TweenType snapTweenType;
        public float snapTweenTime;

        readonly List<EnhancedScrollerCellView> m_active = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> m_recycled = new List<EnhancedScrollerCellView>();
        readonly List<float> m_offsets = new List<float>();
        float m_scrollPosition;
        Coroutine m_tween;

        IEnhancedScrollerDelegate m_delegate;
        bool m_reloadData;

        /// <summary>A new delegate has the list reloaded at the next Update, unless it is reloaded before.</summary>
        public IEnhancedScrollerDelegate Delegate
        {
            get { return m_delegate; }
            set { m_delegate = value; m_reloadData = true; }
        }

        void Update()
        {
            if (m_reloadData)
            {
                ReloadData();
            }
        }

        public float ScrollPosition
        {
            get { return m_scrollPosition; }
            set { m_scrollPosition = Mathf.Clamp(value, 0f, m_offsets.Count > 0 ? m_offsets[m_offsets.Count - 1] : 0f); }
        }

        public int StartDataIndex => m_active.Count > 0 ? m_active[0].dataIndex : 0;

        /// <summary>Asks the delegate again for every cell; the scroll position is kept only when asked.</summary>
        public void ReloadData(bool keepPosition = false)
        {
            m_reloadData = false;
            foreach (EnhancedScrollerCellView view in m_active)
            {
                view.gameObject.SetActive(false);
                m_recycled.Add(view);
            }
            m_active.Clear();
            m_offsets.Clear();
            int count = Delegate?.GetNumberOfCells(this) ?? 0;
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                m_offsets.Add(offset);
                offset += Delegate.GetCellViewSize(this, i);
            }
            m_offsets.Add(offset);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView view = Delegate.GetCellView(this, i, i);
                view.dataIndex = i;
                view.gameObject.SetActive(true);
                m_active.Add(view);
            }
            ScrollPosition = keepPosition ? m_scrollPosition : 0f;
        }

        /// <summary>A recycled instance of the prefab (active again, as a new one is), or a new one under the scroller.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView view = m_recycled.FirstOrDefault(v => v.prefab == cellPrefab);
            if (view != null)
            {
                m_recycled.Remove(view);
                view.gameObject.SetActive(true);
                return view;
            }
            view = Instantiate(cellPrefab, transform);
            view.prefab = cellPrefab;
            return view;
        }

        public EnhancedScrollerCellView GetActiveCellView(int dataIndex)
        {
            return m_active.FirstOrDefault(v => v.dataIndex == dataIndex);
        }

        public List<EnhancedScrollerCellView> GetAllActiveCellViews()
        {
            return new List<EnhancedScrollerCellView>(m_active);
        }

        public bool IsCellVisible(int dataIndex)
        {
            return GetActiveCellView(dataIndex) != null;
        }

        public void MakeVisible(int dataIndex, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (IsCellVisible(dataIndex))
            {
                jumpComplete?.Invoke();
                return;
            }
            JumpToDataIndex(dataIndex, 0f, 0f, true, tweenType, tweenTime, jumpComplete);
        }

        /// <summary>Scrolls to the cell's start plus cellOffset of its size; scrollerOffset needs a viewport, which there is not.</summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate,
            float tweenTime = 0f, Action jumpComplete = null)
        {
            int i = Mathf.Clamp(dataIndex, 0, Math.Max(0, m_offsets.Count - 2));
            float from = m_scrollPosition;
            float to = m_offsets.Count > 1 ? m_offsets[i] + cellOffset * (m_offsets[i + 1] - m_offsets[i]) : 0f;
            m_tween = echo17.EnhancedUI.Helpers.Tween.Run(this, m_tween, (echo17.EnhancedUI.Helpers.TweenType)(int)tweenType, tweenTime,
                t => ScrollPosition = Mathf.Lerp(from, to, t), jumpComplete);
        }

        /// <summary>Destroys every cell view the scroller made.</summary>
        public void Unload()
        {
            foreach (EnhancedScrollerCellView view in m_active.Concat(m_recycled))
            {
                Destroy(view.gameObject);
            }
            m_active.Clear();
            m_recycled.Clear();
            m_offsets.Clear();
            m_scrollPosition = 0f;
        }
    }
}
