using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows the next story's rewards and starts it.
    /// </summary>
    public class StartNextStoryOverlay : UIOverlay
    {
        public TMP_Text actionText;
        public UIAnchor anchorIcon;
        public GameObject completedIcon;
        public GameObject inProgressPanel;
        public Action onStartStory;
        public UIObjectPool rewardPool;
        public UIButton startButton;
        public TMP_Text storyTitleText;

        public string StoryId { get; private set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here, and the start button starts the story shown.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            startButton.onClick.AddListener(() => OnStartButtonClick(StoryId));
        }

        public void Initialize(CoreGame game, CoreGameView gameView, string storyId)
        {
            Game = game;
            GameView = gameView;
            StoryId = storyId;
            StartNextStoryOverlayController.OnInitialize(game, gameView, this, storyId);
        }

        /// <summary>
        /// Closing (by the start button or the close) unloads it.
        /// </summary>
        public override void OnClose() => OnUnload();

        public void OnUnload() => StartNextStoryOverlayController.OnUnload(Game, GameView, this);
        public void OnStartButtonClick(string storyId) => StartNextStoryOverlayController.OnStartButtonClick(Game, GameView, this, storyId);
    }
}
