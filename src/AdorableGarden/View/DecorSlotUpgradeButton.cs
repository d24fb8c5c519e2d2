/*
 * Gives a decor slot an upgrade button with a cost, an alert, a thumbnail and a pool of star
 * icons. Initialize records the slot id and the upgrade choice, subscribes to resource updates,
 * then runs DecorSlotUpgradeButtonExt setup. Each resource update and each click goes to the Ext
 * code, which can use the stored choice to update the cost display.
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
    /// DecorSlotUpgradeButton; DecorSlotUpgradeButtonExt holds its logic.
    /// </summary>
    public partial class DecorSlotUpgradeButton : MonoBehaviour
    {
        public UIResourceInfo uiCost;
        /// <summary>
        /// This is the choice the button stands for; Initialize replaces it each time it runs.
        /// </summary>
        public LootChoice UpgradeChoice { get; set; }
        public UIAnchor anchorAlert;
        public UIAnchor anchorThumbnail;
        public Button button;
        /// <summary>
        /// This is the pool the star icons come from.
        /// </summary>
        public UIObjectPool starPool;
        public string DecorSlotId { get; set; }
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView, string decorSlotId, LootChoice upgradeChoice)
        {
            this.game = game;
            this.gameView = gameView;
            DecorSlotId = decorSlotId;
            UpgradeChoice = upgradeChoice;
            // Removing before adding keeps exactly one subscription, even when Initialize runs
            // again on the same game; removing a handler that was never added does nothing.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            // The id and the choice are set first, so the Ext setup and any resource event it
            // triggers see them.
            DecorSlotUpgradeButtonExt.Initialize(game, gameView, this, decorSlotId, upgradeChoice);
        }

        public void OnButtonClick() => DecorSlotUpgradeButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => DecorSlotUpgradeButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
