/*
 * Holds the decor shop guest HUD button and shows it only while
 * DecorShopGuestHudButtonAnchorExt.IsDisplayButton is true. Units entering or leaving are passed
 * to the Ext code, and visibility changes only when CheckAndUpdateButtonDisplay is called, because
 * nothing polls it per frame. Initialize stores the game and view but does not initialize
 * hudButton or run any Ext setup.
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
    /// DecorShopGuestHudButtonAnchor; DecorShopGuestHudButtonAnchorExt holds its logic.
    /// </summary>
    public partial class DecorShopGuestHudButtonAnchor : MonoBehaviour
    {
        public DecorShopGuestHudButton hudButton;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public bool IsDisplayButton() => DecorShopGuestHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
        /// <summary>
        /// Unit arrivals and departures are the events forwarded here; they are the likely moments
        /// for visibility to change, but the re-check itself is up to the Ext code.
        /// </summary>
        public void OnModelEventUnitEntered(ModelEventUnitEnteredData eventData) => DecorShopGuestHudButtonAnchorExt.OnModelEventUnitEntered(game, gameView, this, eventData);
        public void OnModelEventUnitExited(ModelEventUnitExitedData eventData) => DecorShopGuestHudButtonAnchorExt.OnModelEventUnitExited(game, gameView, this, eventData);

        /// <summary>
        /// Shows the HUD button only while IsDisplayButton holds.
        /// </summary>
        public void CheckAndUpdateButtonDisplay()
        {
            hudButton.gameObject.SetActive(IsDisplayButton());
        }
    }
}
