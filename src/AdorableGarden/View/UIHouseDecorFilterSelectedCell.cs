using System;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One selected filter, shown by name; a click runs onClick, which removes the filter.
    /// </summary>
    public class UIHouseDecorFilterSelectedCell : EnhancedGridCell
    {
        public TMP_Text filterText;
        public Action onClick;

        public void OnButtonClick() => onClick?.Invoke();
    }
}
