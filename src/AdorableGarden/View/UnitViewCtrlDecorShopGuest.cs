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
    /// UnitViewCtrlDecorShopGuest
    /// </summary>
    public partial class UnitViewCtrlDecorShopGuest : UnitViewCtrl
    {


    }
}
