/*
 * Widget that offers one decor for purchase. Initialize stores the game, the view and the decor
 * id, and UIHouseDecorBuyWidgetExt fills the display and handles the buy and close clicks. The
 * owner hears about those clicks through onBuyRequested and onCloseRequested.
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
    /// UIHouseDecorBuyWidget; UIHouseDecorBuyWidgetExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorBuyWidget : MonoBehaviour
    {
        /// <summary>
        /// When no widget is assigned, Unload does nothing.
        /// </summary>
        public void Unload() => widget?.Unload();

        public UIHouseDecorInfo decorInfo;
        public UIChestInfo rewardInfo;
        public UIButton buyButton;
        public UICostButton costButton;
        public Action<string> onBuyRequested;
        public Action onCloseRequested;
        public TMP_Text ownedCountText;
        public UIWidget widget;
        public string DecorId { get; set; }
        public bool IsInitialized { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, string decorId)
        {
            this.game = game;
            this.gameView = gameView;
            DecorId = decorId;
            UIHouseDecorBuyWidgetExt.Initialize(game, gameView, this, decorId);
        }

        /// <summary>
        /// Refresh and both click handlers pass the stored game and view, so Initialize must have
        /// run before them.
        /// </summary>
        public void Refresh() => UIHouseDecorBuyWidgetExt.Refresh(game, gameView, this);
        public void OnBuyButtonClick() => UIHouseDecorBuyWidgetExt.OnBuyButtonClick(game, gameView, this);
        public void OnCloseButtonClick() => UIHouseDecorBuyWidgetExt.OnCloseButtonClick(game, gameView, this);

        /// <summary>
        /// Close hides the widget directly and makes no Ext call, so it does not raise
        /// onCloseRequested.
        /// </summary>
        public void Close() => widget.Hide();
    }
}
