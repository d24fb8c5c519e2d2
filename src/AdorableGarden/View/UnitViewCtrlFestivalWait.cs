/*
 * Holds the inspector-set effect prefab and anchor for a festival waiting icon, plus the object
 * spawned from them, with no behaviour beyond what UnitViewCtrlIcon supplies.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UnitViewCtrlFestivalWaitHandler holds its logic.
    /// </summary>
    public class UnitViewCtrlFestivalWait : UnitViewCtrlIcon
    {
        /// <summary>
        /// Null until assigned; replacing it here does not destroy the previous object.
        /// </summary>
        public GameObject VfxInstance { get; set; }
        public Transform locVfx;
        public SkyAssetPrefab vfxPrefab;

    }
}
