using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UnitViewCtrlMamaBearReward
    /// </summary>
    public partial class UnitViewCtrlMamaBearReward : UnitViewCtrl
    {
        /// <summary>
        /// Where the reward icon (and the choice view following it) sits over the bear.
        /// </summary>
        public Transform locIcon;
        public UIHouseSelectView SelectView { get; set; }
        public Unit Unit { get; set; }


    }
}
