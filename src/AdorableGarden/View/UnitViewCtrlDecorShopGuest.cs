/*
 * Holds the inspector references and runtime state for a decor-shop guest icon's visual effect, on
 * top of the icon behaviour it inherits from UnitViewCtrlIcon.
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
    /// UnitViewCtrlDecorShopGuest
    /// </summary>
    public partial class UnitViewCtrlDecorShopGuest : UnitViewCtrlIcon
    {
        /// <summary>
        /// The guest's effect (full or simple) and where it is shown.
        /// </summary>
        public SkyAssetPrefab vfxPrefab;
        public SkyAssetPrefab simpleVfxPrefab;
        public Transform locVfx;
        /// <summary>
        /// Auto-property with no checks: it is null until assigned, and nothing here destroys the
        /// old object when it is replaced.
        /// </summary>
        public GameObject VfxInstance { get; set; }
        public bool IsSimpleVfxActive { get; set; }


    }
}
