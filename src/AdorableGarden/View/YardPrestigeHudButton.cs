/*
 * Holds two anchors for the HUD prestige button, one for each prestige state. OnInitialize stores
 * the game and view and hands setup to YardPrestigeHudButtonExt. The click and the decor-slot and
 * decor model events are forwarded there with the stored fields, so OnInitialize must run before
 * any of them or they pass null. SetButton records which button is current.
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
    /// YardPrestigeHudButton; YardPrestigeHudButtonExt holds its logic.
    /// </summary>
    public partial class YardPrestigeHudButton : MonoBehaviour
    {
        public UIAnchor anchorCanPrestige;
        public UIAnchor anchorCannotPrestige;
        YardGame game;
        YardGameView gameView;
        public void OnInitialize(YardGame game, YardGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            YardPrestigeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => YardPrestigeHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventDecorSlotUpgraded(ModelEventDecorSlotUpgradedData eventData) => YardPrestigeHudButtonExt.OnModelEventDecorSlotUpgraded(game, gameView, this, eventData);
        public void OnModelEventDecorUpdated(ModelEventDecorUpdatedData eventData) => YardPrestigeHudButtonExt.OnModelEventDecorUpdated(game, gameView, this, eventData);

        /// <summary>
        /// The setter is private, so outside code changes it only through SetButton; it is null
        /// until first set.
        /// </summary>
        public UIButton CurButton { get; private set; }

        /// <summary>
        /// The button now on show: the prestige one, or the one saying why it cannot be done yet.
        /// </summary>
        public void SetButton(UIButton button)
        {
            // Stores the reference only; nothing here shows or hides either button.
            CurButton = button;
        }
    }
}
