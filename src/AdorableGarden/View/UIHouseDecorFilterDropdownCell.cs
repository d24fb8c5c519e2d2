using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseDecorFilterDropdownCell; UIHouseDecorFilterDropdownCellExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterDropdownCell : MonoBehaviour
    {

        public void Initialize(object filter) => UIHouseDecorFilterDropdownCellExt.Initialize(this, filter);
        public void SetIsSelected(bool isSelected) => UIHouseDecorFilterDropdownCellExt.SetIsSelected(this, isSelected);
        public void OnButtonClick() => UIHouseDecorFilterDropdownCellExt.OnButtonClick(this);
    }
}
