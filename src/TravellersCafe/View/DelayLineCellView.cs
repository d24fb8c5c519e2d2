using EnhancedUI.EnhancedScroller;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One line of a DelayScroller: a cell view per anchor, each behind a placeholder until it fades in
    /// (DelayLineCellViewUtil).
    /// </summary>
    public partial class DelayLineCellView : EnhancedScrollerCellView
    {
        public UIPoolAnchor[] anchorCellViews = new UIPoolAnchor[0];
        public GameObject[] placeholders = new GameObject[0];
        public CanvasGroup[] canvasGroups = new CanvasGroup[0];

        public DelayScroller Scroller { get; set; }
        public int DataIndex { get; set; } = -1;
        public bool IsInitializing { get; set; }

        /// <summary>
        /// How many data items one line shows.
        /// </summary>
        public int GetViewCount()
        {
            return anchorCellViews.Length;
        }

        /// <summary>
        /// The T on the cell view placed at this anchor, or null.
        /// </summary>
        public T GetCellView<T>(int index) where T : Component
        {
            return index >= 0 && index < anchorCellViews.Length && anchorCellViews[index] != null ? anchorCellViews[index].GetChild<T>() : null;
        }

        void OnDisable()
        {
            if (Scroller != null)
            {
                DelayLineCellViewUtil.OnUnload(this);
            }
        }
    }
}
