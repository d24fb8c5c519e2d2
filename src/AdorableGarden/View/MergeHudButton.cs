/*
 * HUD button for the active merge event, set up in two steps. Initialize only stores the context
 * and the event id. OnInitialize, or OnPostInitialize, which calls it, then has MergeHudButtonExt
 * draw the button. Frame updates, alert refreshes and clicks are forwarded to the extension with
 * the stored garden context.
 */
using DG.Tweening;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// MergeHudButtonExt holds its logic.
    /// </summary>
    public partial class MergeHudButton : MonoBehaviour
    {
        public Button button;
        /// <summary>
        /// Null until Initialize binds an event.
        /// </summary>
        public string MergeEventId { get; set; }
        public Animator alertAnim;
        public UIAnchor anchorAlert;
        public UIAnchor anchorIcon;
        public UIAnchor anchorNew;
        public TMP_Text timerText;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The extension may read MergeEventId, so Initialize should have run before this.
            MergeHudButtonExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Binds the button to a merge event; OnPostInitialize then draws it.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, string mergeEventId)
        {
            this.game = game;
            this.gameView = gameView;
            MergeEventId = mergeEventId;
        }

        /// <summary>
        /// Adopts the given context and redraws by reusing OnInitialize.
        /// </summary>
        public void OnPostInitialize(GardenGame game, GardenGameView gameView) => OnInitialize(game, gameView);

        public void Unload()
        {
            // All three anchors must be assigned, or Unload throws a NullReferenceException.
            anchorIcon.Unload();
            anchorAlert.Unload();
            anchorNew.Unload();
        }

        /// <summary>
        /// Called from outside; it forwards the periodic update to the extension.
        /// </summary>
        public void OnUpdateFourFPS() => MergeHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void UpdateAlerts() => MergeHudButtonExt.UpdateAlerts(game, gameView, this);
        public void OnButtonClick() => MergeHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
