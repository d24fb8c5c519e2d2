/*
 * Shows the current house and room names with a dropdown for picking a room, using anchors to make
 * the house scroller, room dropdown and unlocked panel. Initialize stores the game and view and
 * hands off to UIHouseRoomSelectViewExt; dropdown clicks and presses outside go to the same Ext.
 * Unload tears down what the anchors made.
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
    /// UIHouseRoomSelectView; UIHouseRoomSelectViewExt holds its logic.
    /// </summary>
    public partial class UIHouseRoomSelectView : MonoBehaviour
    {
        /// <summary>
        /// Anchors of the house scroller, the room dropdown and the "house unlocked" panel.
        /// </summary>
        public Miraren.UI.MetaUI.UIAnchor anchorSelectScroller;
        public Miraren.UI.MetaUI.UIAnchor anchorRoomDropdown;
        public Miraren.UI.MetaUI.UIAnchor anchorUnlockedPanel;

        /// <summary>
        /// Takes down the scroller and dropdown the anchors made.
        /// </summary>
        public void Unload()
        {
            // An unassigned anchor is skipped; only two widget properties are cleared afterwards,
            // since the unlocked panel has no property here.
            anchorSelectScroller?.Unload();
            anchorRoomDropdown?.Unload();
            anchorUnlockedPanel?.Unload();
            HouseSelectWidget = null;
            RoomSelectWidget = null;
        }

        /// <summary>
        /// Takes an int; OnRoomSelected and GetRoomSelectButton also work from a house index.
        /// </summary>
        public Action<int> onRoomSelected;
        public UIHover uiHover;
        public UIWidget RoomSelectWidget { get; set; }
        public HouseType SelectedHouse { get; set; }
        public TMP_Text houseNameText;
        public TMP_Text roomNameText;
        public UIWidget HouseSelectWidget { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseRoomSelectViewExt.Initialize(game, gameView, this);
        }

        public void OnDropdownButtonClick() => UIHouseRoomSelectViewExt.OnDropdownButtonClick(game, gameView, this);
        public void OnOutsidePressDown() => UIHouseRoomSelectViewExt.OnOutsidePressDown(game, gameView, this);
        /// <summary>
        /// These two pass only the view, so they rely on state already on it rather than on game
        /// and view.
        /// </summary>
        public void OnRoomSelected(int houseIndex) => UIHouseRoomSelectViewExt.OnRoomSelected(this, houseIndex);
        public UIHouseRoomSelectButton GetRoomSelectButton(int houseIndex) => UIHouseRoomSelectViewExt.GetRoomSelectButton(this, houseIndex);
    }
}
