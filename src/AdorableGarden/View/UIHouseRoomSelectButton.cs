/*
 * A grid cell button for one house or room: Initialize stores the house type and passes it with
 * the selected flag to UIHouseRoomSelectButtonExt. Clicks go to the same Ext with only the button,
 * so the Ext works from state kept on the cell.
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
    /// UIHouseRoomSelectButton; UIHouseRoomSelectButtonExt holds its logic.
    /// </summary>
    public partial class UIHouseRoomSelectButton : EnhancedGridCell
    {
        /// <summary>
        /// Both colors default to white, so locked and unlocked text look the same until other
        /// values are set.
        /// </summary>
        public Color unlockedTextColor = Color.white;
        public Color lockedTextColor = Color.white;
        public bool isHouse;
        public GameObject lockedBg;
        public GameObject notSelectedBg;
        public Action<int> onSelected;
        public TMP_Text roomText;
        public GameObject selectedBg;
        public HouseType HouseType { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseType houseType, bool isSelected)
        {
            this.game = game;
            this.gameView = gameView;
            HouseType = houseType;
            UIHouseRoomSelectButtonExt.Initialize(game, gameView, this, houseType, isSelected);
        }

        /// <summary>
        /// Only the button is passed; game and view are not.
        /// </summary>
        public void OnButtonClick() => UIHouseRoomSelectButtonExt.OnButtonClick(this);
    }
}
