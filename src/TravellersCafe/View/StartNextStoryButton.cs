using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The button over a decor or unit that starts the next story once its requirement is met, with the progress towards it.
    /// </summary>
    public partial class StartNextStoryButton : MonoBehaviour
    {
        public GameObject completedPanel;
        public GameObject incompletePanel;
        public Action onProgressUpdated;
        public UITextInt progressText;
        public GameObject requiredLockIcon;
        public UIResource requiredResourceIcon;

        public float CurProgress { get; set; }
        public string StoryId { get; set; }
        /// <summary>
        /// The requirement on show; a different one rebuilds the icons.
        /// </summary>
        public LootData.Chest StoryReq { get; set; }
        /// <summary>
        /// The decor or unit the button stands over.
        /// </summary>
        public CafeObjectView ParentView { get; private set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, CafeObjectView cafeObjectView, string storyId)
        {
            Game = game;
            GameView = gameView;
            StartNextStoryButtonController.OnInitialize(game, gameView, cafeObjectView, this, storyId);
        }

        public void Initialize(CafeObjectView cafeObjectView)
        {
            ParentView = cafeObjectView;
        }

        /// <summary>
        /// Forgets the story and the object before the icon is removed.
        /// </summary>
        public void Unload()
        {
            ParentView = null;
            StoryId = null;
            StoryReq = null;
        }

        public void OnUpdate10FPS() => StartNextStoryButtonController.OnUpdate10FPS(Game, GameView, this);
    }
}
