/*
 * Holds the slot for the merge HUD button and decides whether it is shown. OnInitialize stores the
 * garden context and calls MergeHudButtonAnchorExt. CheckAndUpdateButtonDisplay asks the extension
 * whether to display the button, toggles it, and re-initializes it when shown. Model changes of
 * the merge event id come in through the event handler.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// MergeHudButtonAnchorExt holds its logic.
    /// </summary>
    public class MergeHudButtonAnchor : MonoBehaviour
    {
        /// <summary>
        /// Typed only as MonoBehaviour, so only its GameObject is used here.
        /// </summary>
        public MonoBehaviour HudButton;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            MergeHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Shows the HUD button while IsDisplayButton holds, and (re)initializes it for the active event.
        /// </summary>
        public void CheckAndUpdateButtonDisplay()
        {
            // The condition is evaluated before the null check, so the extension runs even when no
            // button is assigned.
            bool isDisplay = IsDisplayButton();
            if (HudButton == null)
                return;
            // A hidden button is not re-initialized. It is initialized again only when it is next
            // shown.
            HudButton.gameObject.SetActive(isDisplay);
            if (isDisplay)
                InitializeHudButton();
        }

        public bool IsDisplayButton() => MergeHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
        public void InitializeHudButton() => MergeHudButtonAnchorExt.InitializeHudButton(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => MergeHudButtonAnchorExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
    }
}
