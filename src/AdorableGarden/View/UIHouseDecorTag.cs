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
    /// UIHouseDecorTag; UIHouseDecorTagExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorTag : MonoBehaviour
    {

        public void Initialize(HouseDecorTags singleTag) => UIHouseDecorTagExt.Initialize(this, singleTag);
    }
}
