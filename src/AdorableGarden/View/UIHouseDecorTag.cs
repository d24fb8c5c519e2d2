/*
 * Shows one decor tag: Initialize hands the tag value and this component, with its back graphics,
 * front graphics and tag text, to UIHouseDecorTagExt.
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
    /// UIHouseDecorTag; UIHouseDecorTagExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorTag : MonoBehaviour
    {
        public Graphic[] backGraphics;
        public Graphic[] frontGraphics;
        public TMP_Text tagText;

        /// <summary>
        /// Only the tag value is passed; the Ext gets no game or view.
        /// </summary>
        public void Initialize(HouseDecorTags singleTag) => UIHouseDecorTagExt.Initialize(this, singleTag);
    }
}
