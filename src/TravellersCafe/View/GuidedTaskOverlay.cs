using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The current guided task: what to do, its progress, and go or claim.
    /// </summary>
    public class GuidedTaskOverlay : UIOverlay
    {
        public UIAnchor anchorIcon;
        public UIAnchor anchorReward;
        public Animator anim;
        public UIButton button;
        public GameObject claimBackground;
        public TMP_Text descText;
        public GameObject goBackground;
        public UIProgressBar progressBar;
        public UITextInt progressText;
        public GameObject rewardPanel;
        public UIButton taskInfoButton;

        public GuidedTask GuidedTask { get; set; }
        public bool IsPlayingCompleteAnim { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            Game = game;
            GameView = gameView;
            GuidedTask = guidedTask;
            GuidedTaskOverlayController.Initialize(game, gameView, this, guidedTask);
        }

        public void Unload() => GuidedTaskOverlayController.Unload(Game, GameView, this);
        public void OnOpened() => GuidedTaskOverlayController.OnOpened(Game, GameView, this);
        public void OnButtonClick() => GuidedTaskOverlayController.OnButtonClick(Game, GameView, this);
        public void OnTaskInfoButtonClick() => GuidedTaskOverlayController.OnTaskInfoButtonClick(Game, GameView, this);
        public IEnumerator PlayTaskCompleteAnimation(GuidedTask guidedTask) => GuidedTaskOverlayController.PlayTaskCompleteAnimation(GameView, this, guidedTask);
        public void OnModelEventNewGuidedTask(ModelEventNewGuidedTaskData eventData) => GuidedTaskOverlayController.OnModelEventNewGuidedTask(Game, GameView, this, eventData);
        public void OnModelEventGuidedTaskProgress(ModelEventGuidedTaskProgressData eventData) => GuidedTaskOverlayController.OnModelEventGuidedTaskProgress(Game, GameView, this, eventData);
    }
}
