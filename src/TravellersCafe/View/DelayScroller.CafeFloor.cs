using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public abstract partial class DelayScroller
    {
        /// <summary>
        /// How many data items one line holds (the line prefab's cell count, at least 1).
        /// </summary>
        public int GetColumnCount()
        {
            return lineViewPrefab != null ? Mathf.Max(1, lineViewPrefab.GetViewCount()) : 1;
        }

        /// <summary>
        /// The line count that holds all the data.
        /// </summary>
        public int GetLineCount()
        {
            return Mathf.CeilToInt(GetTotalDataCount() / (float)GetColumnCount());
        }

        /// <summary>
        /// The line and the cell in it that show this data item; false when the item is out of range.
        /// </summary>
        public bool GetIndexByDataIndex(int dataIndex, out int lineIndex, out int cellIndex)
        {
            int columnCount = GetColumnCount();
            lineIndex = dataIndex / columnCount;
            cellIndex = dataIndex % columnCount;
            return dataIndex >= 0 && dataIndex < GetTotalDataCount();
        }

        /// <summary>
        /// Runs until every line on show has filled its cells.
        /// </summary>
        public System.Collections.IEnumerator WaitForInitializeDone() => DelayScrollerUtil.WaitForInitializeDone(this);

        /// <summary>
        /// A line's size along the list: the line prefab's height.
        /// </summary>
        public float GetLineViewSize()
        {
            RectTransform rectTransform = lineViewPrefab != null ? lineViewPrefab.GetComponent<RectTransform>() : null;
            return rectTransform != null ? rectTransform.rect.height : 0f;
        }
    }
}
