/*
 * Keeps the inspector references for a hibernating mama bear's sleeping effect, and the object
 * spawned from them, on a UnitViewCtrl base.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UnitViewCtrlMamaBearHibernate
    /// </summary>
    public partial class UnitViewCtrlMamaBearHibernate : UnitViewCtrl
    {
        /// <summary>
        /// The sleeping effect and where it is shown.
        /// </summary>
        public SkyAssetPrefab vfxPrefab;
        public Transform locVfx;
        /// <summary>
        /// A public field rather than a property, so Unity also serializes it and it can be set in
        /// the inspector; null means no effect object is held.
        /// </summary>
        public GameObject vfxInstance;


    }
}
