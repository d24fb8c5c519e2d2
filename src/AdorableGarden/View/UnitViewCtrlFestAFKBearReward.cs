/*
 * Gives a festival AFK bear reward icon a settable Unit reference, and adds no logic to the icon
 * behaviour of UnitViewCtrlIcon.
 */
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
    /// UnitViewCtrlFestAFKBearReward
    /// </summary>
    public partial class UnitViewCtrlFestAFKBearReward : UnitViewCtrlIcon
    {
        /// <summary>
        /// Null until assigned; no code here checks it before use.
        /// </summary>
        public Unit Unit { get; set; }


    }
}
