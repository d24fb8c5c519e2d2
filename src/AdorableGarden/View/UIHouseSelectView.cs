/*
 * Shows a set of house select widgets and an animator. Initialize sets the category, then
 * OnInitialize stores the game and view and calls UIHouseSelectViewExt. CloseView takes the
 * selected index, and WaitForViewCloseDone returns an enumerator a coroutine can yield on to wait
 * for the close.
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
    /// UIHouseSelectView; UIHouseSelectViewExt holds its logic.
    /// </summary>
    public partial class UIHouseSelectView : MonoBehaviour
    {
        public HouseCategory HouseCategory { get; set; }
        public Action<string> onHouseSelected;
        public UIHouseSelectWidget[] selectWidgets;
        public Animator anim;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Opens the view for the house category, then runs the Ext's initialize.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory)
        {
            // Set before OnInitialize so the Ext sees the new category.
            HouseCategory = houseCategory;
            OnInitialize(game, gameView);
        }

        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseSelectViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIHouseSelectViewExt.OnUnload(game, gameView, this);
        public void CloseView(int selectedIndex) => UIHouseSelectViewExt.CloseView(this, selectedIndex);
        /// <summary>
        /// Advances only when iterated, for example with yield return inside a coroutine.
        /// </summary>
        public IEnumerator WaitForViewCloseDone() => UIHouseSelectViewExt.WaitForViewCloseDone(this);
        public void OnViewDisplayChanged(bool isDisplay) => UIHouseSelectViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => UIHouseSelectViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
    }
}
