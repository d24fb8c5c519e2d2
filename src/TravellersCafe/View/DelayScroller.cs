using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A scroller whose lines fill their cells one by one with a fade (DelayLineCellViewUtil); the
    /// delays apply while IsDelayLoad is set.
    /// </summary>
    public abstract partial class DelayScroller : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;
        public DelayLineCellView lineViewPrefab;
        public UIObjectPool cellViewPool;
        public float initialDelay;
        public float eachLineDelay;
        public float eachCellDelay;
        public float alphaFadeTime;

        public bool IsDelayLoad { get; set; }
        /// <summary>
        /// Data indices of lines still filling their cells.
        /// </summary>
        public HashSet<int> InitializingIndices { get; } = new HashSet<int>();

        public abstract int GetTotalDataCount();

        public abstract int GetInitialScrollToDataIndex();

        public abstract void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex);

        public abstract int GetNumberOfCells(EnhancedScroller scroller);

        public abstract float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        public abstract EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }
}
