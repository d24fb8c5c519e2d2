/*
 * Gives a decor slot a cost button that shows a cost and a widget and belongs to the yard game,
 * not the garden game. Initialize passes the owning DecorSlotView and the LootChoice to
 * DecorSlotCostButtonExt without keeping either here. Any state the Ext code needs for a later
 * click has to live on the Ext side or on those objects.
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
    /// DecorSlotCostButton; DecorSlotCostButtonExt holds its logic.
    /// </summary>
    public partial class DecorSlotCostButton : MonoBehaviour
    {
        public UIResourceInfo uiCost;
        public UIWidget widget;
        YardGame game;
        YardGameView gameView;
        /// <summary>
        /// The slot view and upgrade choice reach only the Ext setup; OnButtonClick forwards just
        /// the game and view.
        /// </summary>
        public void Initialize(YardGame game, YardGameView gameView, DecorSlotView decorSlotView, LootChoice upgradeChoice)
        {
            this.game = game;
            this.gameView = gameView;
            DecorSlotCostButtonExt.Initialize(game, gameView, this, decorSlotView, upgradeChoice);
        }

        public void OnButtonClick() => DecorSlotCostButtonExt.OnButtonClick(game, gameView, this);
    }
}
