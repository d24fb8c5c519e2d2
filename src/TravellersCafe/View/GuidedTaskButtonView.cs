/*
 * HUD button for one guided task. Initialize stores the game, the game view and the task before
 * GuidedTaskButtonViewController sets the button up. Refresh, click, both highlights and unload
 * then forward the stored game and view, with this view, to the same controller. The overlay
 * prefab field is not read anywhere in this class.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD button of the current guided task, with its progress.
    /// </summary>
    public partial class GuidedTaskButtonView : MonoBehaviour
    {
        public UIAnchor anchorThumbnail;
        public Animator anim;
        public GameObject completePanel;
        public SkyAssetPrefab guidedTaskOverlayPrefab;
        public GameObject panel;
        public UIProgressBar progressBar;
        public GameObject taskPanel;
        public TMP_Text taskText;

        /// <summary>
        /// The task is publicly settable, so it can be replaced without running Initialize again.
        /// </summary>
        public GuidedTask GuidedTask { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            Game = game;
            GameView = gameView;
            GuidedTask = guidedTask;
            GuidedTaskButtonViewController.OnInitialize(game, gameView, this, guidedTask);
        }

        /// <summary>
        /// These calls pass the stored Game and GameView, so they need Initialize to have run
        /// first; otherwise they pass null.
        /// </summary>
        public void OnUnload() => GuidedTaskButtonViewController.OnUnload(Game, GameView, this);
        public void OnRefresh() => GuidedTaskButtonViewController.OnRefresh(Game, GameView, this);
        public void OnButtonClick() => GuidedTaskButtonViewController.OnButtonClick(Game, GameView, this);
        public void ShowHighlight() => GuidedTaskButtonViewController.ShowHighlight(Game, GameView, this);
        public void ShowSmallHighlight() => GuidedTaskButtonViewController.ShowSmallHighlight(Game, GameView, this);
    }
}
