/*
 * Grid cell that shows one filter node in a dropdown. UIHouseDecorFilterDropdownCellExt sets its
 * text, switches between the selected and unselected backgrounds and text colours, and handles the
 * click, which reaches the owner through onSelected or onClick.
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
    /// UIHouseDecorFilterDropdownCell; UIHouseDecorFilterDropdownCellExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterDropdownCell : EnhancedGridCell
    {
        public Action<HouseDecorFilterNode> onSelected;
        public TMP_Text filterText;
        public GameObject notSelectedBg;
        public Action onClick;
        public GameObject selectedBg;
        /// <summary>
        /// These default text colours, white when selected and black otherwise, apply unless the
        /// inspector sets others.
        /// </summary>
        public Color selectedTextColor = Color.white;
        public Color notSelectedTextColor = Color.black;

        /// <summary>
        /// The filter node the cell shows, handed to onSelected when the cell is clicked.
        /// </summary>
        public HouseDecorFilterNode Filter { get; private set; }

        public void Initialize(object filter)
        {
            // The as cast leaves Filter null when filter is not a HouseDecorFilterNode, while the
            // Ext still receives the raw object.
            Filter = filter as HouseDecorFilterNode;
            UIHouseDecorFilterDropdownCellExt.Initialize(this, filter);
        }
        public void SetIsSelected(bool isSelected) => UIHouseDecorFilterDropdownCellExt.SetIsSelected(this, isSelected);
        public void OnButtonClick() => UIHouseDecorFilterDropdownCellExt.OnButtonClick(this);
    }
}
