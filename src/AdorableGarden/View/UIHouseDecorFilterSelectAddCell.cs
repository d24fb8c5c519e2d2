using System;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The add-filter button at the end of the selected filters; a click runs onClick.
    /// </summary>
    public class UIHouseDecorFilterSelectAddCell : EnhancedGridCell
    {
        public Action onClick;

        public void OnButtonClick() => onClick?.Invoke();
    }
}
