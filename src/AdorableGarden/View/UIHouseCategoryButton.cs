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
    /// UIHouseCategoryButton; UIHouseCategoryButtonExt holds its logic.
    /// </summary>
    public partial class UIHouseCategoryButton : MonoBehaviour
    {

        public void SetIsLocked(bool isLocked) => UIHouseCategoryButtonExt.SetIsLocked(this, isLocked);
        public void SetIsSelected(bool isSelected) => UIHouseCategoryButtonExt.SetIsSelected(this, isSelected);
    }
}
