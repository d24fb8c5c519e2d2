/*
 * Button for one HouseCategory. A click raises the onClick callback, and UIHouseCategoryButtonExt
 * applies the locked and selected looks using the panels, text and colours held here. The button
 * keeps no game or view reference, so its only state is the serialized fields plus the callback.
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
    /// UIHouseCategoryButton; UIHouseCategoryButtonExt holds its logic.
    /// </summary>
    public partial class UIHouseCategoryButton : MonoBehaviour
    {
        public Color selectedTextColor = Color.white;
        public Color notSelectedTextColor = Color.white;
        public UIAnchor anchorAlert;
        public UIAnchor anchorNew;
        public Button button;
        public HouseCategory category;
        public GameObject lockPanel;
        public GameObject[] notSelectedPanels;
        public Action onClick;
        public GameObject[] selectedPanels;
        public Text text;

        /// <summary>
        /// The button's click: tells the HUD which category was picked.
        /// </summary>
        public void OnButtonClick() => onClick?.Invoke();

        public void Unload()
        {
            // Clearing onClick drops the owner's listener, so a click after unloading does nothing
            // and the button no longer references the owner.
            onClick = null;
        }

        public void SetIsLocked(bool isLocked) => UIHouseCategoryButtonExt.SetIsLocked(this, isLocked);
        public void SetIsSelected(bool isSelected) => UIHouseCategoryButtonExt.SetIsSelected(this, isSelected);
    }
}
