using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The daily quests and the time until they refresh.
    /// </summary>
    public class QuestOverlay : UIOverlay
    {
        public EnhancedScroller scroller;
        public TMP_Text timerText;

        public List<Quest> Quests { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            QuestOverlayController.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => QuestOverlayController.OnUnload(Game, GameView, this);
        public void OnUpdateFourFPS(float deltaTime) => QuestOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnModelEventNewQuest(ModelEventNewQuestData eventData) => QuestOverlayController.OnModelEventNewQuest(Game, GameView, this, eventData);
        public void OnModelEventQuestProgressed(ModelEventQuestProgressedData eventData) => QuestOverlayController.OnModelEventQuestProgressed(Game, GameView, this, eventData);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => QuestOverlayController.OnModelEventQuestCompleted(Game, GameView, this, eventData);
    }
}
