/*
 * Panel that holds the stack of filter dropdown scrollers. Initialize stores the game and view.
 * OpenDropdown asks UIHouseDecorFilterDropdownViewExt to show a scroller for a filter parent and
 * returns that scroller. When the user picks a filter to add, the owner hears about it through
 * onFilterAddRequested.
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
    /// UIHouseDecorFilterDropdownView; UIHouseDecorFilterDropdownViewExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterDropdownView : MonoBehaviour
    {
        public Action<HouseDecorFilterNode> onFilterAddRequested;
        /// <summary>
        /// Dropdowns is assigned by code, while anchorDropdowns is a serialized field.
        /// </summary>
        public UIHouseDecorFilterDropdownScroller[] Dropdowns { get; set; }
        public UIAnchor[] anchorDropdowns;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorFilterDropdownViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// OpenDropdown passes the stored game and view, so it needs Initialize first.
        /// </summary>
        public UIHouseDecorFilterDropdownScroller OpenDropdown(object filterParent) => UIHouseDecorFilterDropdownViewExt.OpenDropdown(game, gameView, this, filterParent);
        /// <summary>
        /// Closing, unloading and the close button call the Ext with this view alone and need no
        /// game or view.
        /// </summary>
        public void CloseAllDropdowns() => UIHouseDecorFilterDropdownViewExt.CloseAllDropdowns(this);
        public void Unload() => UIHouseDecorFilterDropdownViewExt.Unload(this);
        public void OnCloseButtonClick() => UIHouseDecorFilterDropdownViewExt.OnCloseButtonClick(this);
    }
}
