/*
 * Gives a HUD button for the decor shop guest; a click goes to DecorShopGuestHudButtonExt.
 * Initialize only stores the game and view, and no Ext setup runs.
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
    /// DecorShopGuestHudButton; DecorShopGuestHudButtonExt holds its logic.
    /// </summary>
    public partial class DecorShopGuestHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        /// <summary>
        /// This forwards whatever Initialize stored, so the Ext code gets a null game if the button
        /// is clicked before Initialize.
        /// </summary>
        public void OnButtonClick() => DecorShopGuestHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
