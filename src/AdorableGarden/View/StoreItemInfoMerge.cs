/*
 * Shows a special offer with an alert badge, an info button, a pool for extra reward entries and a
 * reward panel. OnInitialize stores the game and view. The info click and alert refresh then go
 * through StoreItemInfoMergeExt with those references.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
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
    /// StoreItemInfoMergeExt holds its logic.
    /// </summary>
    public class StoreItemInfoMerge : MonoBehaviour
    {
        /// <summary>
        /// OnInitialize does not set the offer, so the caller assigns it separately.
        /// </summary>
        public SkySpecialOffer Offer { get; set; }
        public UIAnchor anchorAlert;
        public Button buttonInfo;
        public UIObjectPool extraRewardPool;
        public UIChestInfo rewardInfo;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoMergeExt.OnInitialize(game, gameView, this);
        }

        public void OnInfoButtonClick() => StoreItemInfoMergeExt.OnInfoButtonClick(game, gameView, this);
        public void UpdateAlert() => StoreItemInfoMergeExt.UpdateAlert(game, gameView, this);
    }
}
