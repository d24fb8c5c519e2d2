/*
 * A merge queue button with an alert anchor and an item info display. Initialize stores the game
 * and view before passing the button to UIMergeItemQueueButtonExt. Clicks and merge-queue update
 * events forward there too, while Unload only unloads the alert anchor.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// UIMergeItemQueueButtonExt holds its logic.
    /// </summary>
    public partial class UIMergeItemQueueButton : MonoBehaviour
    {
        public Button button;
        public UIAnchor anchorAlert;
        public UIMergeItemInfo itemInfo;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemQueueButtonExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Does not go through the Ext class. anchorAlert must be assigned, or calling this throws
        /// a NullReferenceException.
        /// </summary>
        public void Unload() => anchorAlert.Unload();

        public void OnButtonClick() => UIMergeItemQueueButtonExt.OnButtonClick(game, gameView, this);
        /// <summary>
        /// Nothing in this class subscribes it. It is a handler for whichever code registers it.
        /// </summary>
        public void OnModelEventMergeQueueUpdated(ModelEventMergeQueueUpdatedData eventData) => UIMergeItemQueueButtonExt.OnModelEventMergeQueueUpdated(game, gameView, this, eventData);
    }
}
