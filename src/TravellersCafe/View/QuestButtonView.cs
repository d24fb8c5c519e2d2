/*
 * Binds the quest button to the game and forwards its tap, its alert update and the quest events
 * to QuestButtonViewController. Initialize stores Game and GameView first, and every forwarding
 * method passes them on, so it must run before any of them.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD button to the quests.
    /// </summary>
    public class QuestButtonView : MonoBehaviour
    {
        public UIAnchor anchorAlert;
        public SkyAssetPrefab questOverlayPrefab;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            QuestButtonViewController.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The alert update needs only the game, so GameView is not passed.
        /// </summary>
        public void UpdateAlert() => QuestButtonViewController.UpdateAlert(Game, this);
        public void OnButtonClick() => QuestButtonViewController.OnButtonClick(Game, GameView, this);
        public void OnModelEventNewQuest(ModelEventNewQuestData eventData) => QuestButtonViewController.OnModelEventNewQuest(Game, GameView, this, eventData);
        public void OnModelEventQuestProgressed(ModelEventQuestProgressedData eventData) => QuestButtonViewController.OnModelEventQuestProgressed(Game, GameView, this, eventData);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => QuestButtonViewController.OnModelEventQuestCompleted(Game, GameView, this, eventData);
    }
}
