using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenPrestigeScroller
    {
        /// <summary>
        /// The cell on screen that shows the given data index, or null when it is scrolled away.
        /// </summary>
        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex);
        }
    }
}
