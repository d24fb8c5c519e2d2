using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// One cell of an EnhancedGrid: it remembers the data index the grid gave it; cells with
    /// content to redraw override Refresh.
    /// </summary>
    public class EnhancedGridCell : MonoBehaviour, IEnhancedGridCell
    {
        public int DataIndex { get; set; }

        /// <summary>
        /// Redraws the cell from its data; a plain cell (a header or a text row) is drawn once by
        /// its scroller and has nothing to redraw.
        /// </summary>
        public virtual void Refresh()
        {
        }
    }
}
