/*
 * An overlay that records the story id it was opened for and listens for story id changes while
 * open. Initialize removes and then adds its handler, so reopening never doubles it. OnClose
 * removes the handler again before the Ext unload runs. The start button and the model event both
 * go through StartNextStoryDialogExt, the button with the stored StoryId.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The next story's title and guest, with what it still needs; starting it runs onStart.
    /// </summary>
    public class StartNextStoryDialog : UIOverlay
    {
        public TMP_Text storyTitleText;
        public UIUnitInfo unitInfo;
        public TMP_Text requirementText;
        public GameObject inProgressPanel;
        public GameObject completedIcon;
        public UIButton startButton;
        /// <summary>
        /// This class itself never invokes the callback; whoever fills it decides what starting
        /// does.
        /// </summary>
        public Action onStart;
        /// <summary>
        /// Set only in Initialize; the start button passes this stored value, not a fresh one, to
        /// the Ext.
        /// </summary>
        public string StoryId { get; private set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string storyId)
        {
            this.game = game;
            this.gameView = gameView;
            StoryId = storyId;
            game.ModelEventStoryIdUpdated -= OnModelEventStoryIdUpdated;
            game.ModelEventStoryIdUpdated += OnModelEventStoryIdUpdated;
            StartNextStoryDialogExt.Initialize(game, gameView, this, storyId);
        }

        public override void OnClose()
        {
            // OnClose reads game directly, so Initialize must have run on this dialog before it
            // closes.
            game.ModelEventStoryIdUpdated -= OnModelEventStoryIdUpdated;
            OnUnload();
        }

        public void OnUnload() => StartNextStoryDialogExt.OnUnload(game, gameView, this);
        public void OnStartButtonClick() => StartNextStoryDialogExt.OnStartButtonClick(game, gameView, this, StoryId);
        public void OnModelEventStoryIdUpdated(ModelEventStoryIdUpdatedData eventData) => StartNextStoryDialogExt.OnModelEventStoryIdUpdated(game, gameView, this, eventData);
    }
}
