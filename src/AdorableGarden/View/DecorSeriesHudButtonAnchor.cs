/*
 * Holds the decor series HUD button and switches its game object on or off from IsDisplayButton,
 * which DecorSeriesHudButtonAnchorExt decides. The check runs when CheckAndUpdateButtonDisplay is
 * called. When isCheckDisplayOnUpdate is set, it also runs on every frame once OnInitialize has
 * stored a game. The anchor does not call OnInitialize on hudButton; that is left to its caller or
 * the Ext code.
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
    /// DecorSeriesHudButtonAnchor; DecorSeriesHudButtonAnchorExt holds its logic.
    /// </summary>
    public partial class DecorSeriesHudButtonAnchor : MonoBehaviour
    {
        public DecorSeriesHudButton hudButton;
        /// <summary>
        /// When true, Update checks the button's visibility on every frame, not only when an event
        /// or caller asks for it.
        /// </summary>
        public bool isCheckDisplayOnUpdate;
        GardenGame game;
        GardenGameView gameView;
        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            DecorSeriesHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        public bool IsDisplayButton() => DecorSeriesHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
        public void OnModelEventDecorSeriesChanged(ModelEventDecorSeriesChangedData eventData) => DecorSeriesHudButtonAnchorExt.OnModelEventDecorSeriesChanged(game, gameView, this, eventData);
        public void OnModelEventDecorSeriesPurchased(ModelEventDecorSeriesPurchasedData eventData) => DecorSeriesHudButtonAnchorExt.OnModelEventDecorSeriesPurchased(game, gameView, this, eventData);

        /// <summary>
        /// Shows the HUD button only while IsDisplayButton holds.
        /// </summary>
        public void CheckAndUpdateButtonDisplay()
        {
            // Deactivating the game object hides the button together with its children, and Unity
            // stops calling Update on any of its components.
            hudButton.gameObject.SetActive(IsDisplayButton());
        }

        void Update()
        {
            // The null check keeps the per-frame check idle until OnInitialize has run, so
            // IsDisplayButton never gets a null game from here.
            if (isCheckDisplayOnUpdate && game != null)
            {
                CheckAndUpdateButtonDisplay();
            }
        }
    }
}
