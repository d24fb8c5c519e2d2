/*
 * Editing panel for one placed item in a house, which may be a decor or a unit. It stores the
 * game, the view, the house type and the instance id, and routes setup, refresh and every button
 * to UIHouseDecorEditWidgetExt. The owner listens through the on callbacks, which carry the
 * instance id, or a Vector2 for moves. Initialize must come before the other calls, because they
 * pass the stored game and view.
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
    /// UIHouseDecorEditWidget; UIHouseDecorEditWidgetExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorEditWidget : MonoBehaviour
    {
        public UIWidget widget;

        /// <summary>
        /// IsInitialized is cleared even when widget is null, so a later caller can tell the panel
        /// must be set up again.
        /// </summary>
        public void Unload()
        {
            widget?.Unload();
            IsInitialized = false;
        }

        public long InstanceId { get; set; }
        public UIHouseDecorInfo decorInfo;
        public Action<long> onDone;
        public Action<long> onFlipRequested;
        public Action<Vector2> onMoveRequested;
        public Action<long> onRemoveRequested;
        public UIPetInfo petInfo;
        public GameObject moveButtons;
        public Action onRemoveAllRequested;
        public TMP_Text ownedCountText;
        public Button removeAllButton;
        public Button removeButton;
        public UIUnitInfo unitInfo;
        public HouseType HouseType { get; set; }
        public bool IsInitialized { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// HouseType and InstanceId are stored before the Ext call, so the Ext can read them from
        /// the widget.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseType houseType, long instanceId)
        {
            this.game = game;
            this.gameView = gameView;
            HouseType = houseType;
            InstanceId = instanceId;
            UIHouseDecorEditWidgetExt.Initialize(game, gameView, this, houseType, instanceId);
        }

        /// <summary>
        /// InitializeDecor and InitializeUnit take their own house type and instance id, and unlike
        /// Initialize they do not write the HouseType and InstanceId properties here.
        /// </summary>
        public void InitializeDecor(HouseType houseType, long instanceId) => UIHouseDecorEditWidgetExt.InitializeDecor(game, gameView, this, houseType, instanceId);
        public void InitializeUnit(HouseType houseType, long instanceId) => UIHouseDecorEditWidgetExt.InitializeUnit(game, gameView, this, houseType, instanceId);
        public void Refresh() => UIHouseDecorEditWidgetExt.Refresh(game, gameView, this);
        public void OnLayerFrontButtonClick() => UIHouseDecorEditWidgetExt.OnLayerFrontButtonClick(game, gameView, this);
        public void OnLayerBackButtonClick() => UIHouseDecorEditWidgetExt.OnLayerBackButtonClick(game, gameView, this);
        public void OnRemoveButtonClick() => UIHouseDecorEditWidgetExt.OnRemoveButtonClick(game, gameView, this);
        public void OnFlipButtonClick() => UIHouseDecorEditWidgetExt.OnFlipButtonClick(game, gameView, this);
        public void OnRemoveAllButtonClick() => UIHouseDecorEditWidgetExt.OnRemoveAllButtonClick(game, gameView, this);
        /// <summary>
        /// The new state of the lock toggle is passed through as isOn.
        /// </summary>
        public void OnLockToggleChanged(bool isOn) => UIHouseDecorEditWidgetExt.OnLockToggleChanged(game, gameView, this, isOn);
        public void OnDoneButtonClick() => UIHouseDecorEditWidgetExt.OnDoneButtonClick(game, gameView, this);
    }
}
