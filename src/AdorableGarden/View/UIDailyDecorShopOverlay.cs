/*
 * Shows the daily decor shop overlay: Initialize keeps the game and game view and passes them,
 * with itself, to UIDailyDecorShopOverlayExt. The overridden open and close-button hooks, the
 * four-times-a-second tick and unloading then forward the stored pair to the Ext. It holds a house
 * camera, two anchors and the store view, and exposes onDestroy as a public callback.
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
    /// UIDailyDecorShopOverlay; UIDailyDecorShopOverlayExt holds its logic.
    /// </summary>
    public partial class UIDailyDecorShopOverlay : UIOverlay
    {
        public Camera houseCamera;
        public UIAnchor anchorHouseView;
        public UIAnchor anchorResourceList;
        public Action onDestroy;
        public UIDailyDecorShopStoreView storeView;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDailyDecorShopOverlayExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// The base class calls this override, which needs Initialize to have run, or the Ext
        /// receives null game and view.
        /// </summary>
        public override void OnOpen() => UIDailyDecorShopOverlayExt.OnOpen(game, gameView, this);
        public void OnUpdateFourFPS() => UIDailyDecorShopOverlayExt.OnUpdateFourFPS(game, gameView, this);
        public override void OnCloseButtonClick() => UIDailyDecorShopOverlayExt.OnCloseButtonClick(game, gameView, this);
        public void OnUnload() => UIDailyDecorShopOverlayExt.OnUnload(game, gameView, this);
    }
}
