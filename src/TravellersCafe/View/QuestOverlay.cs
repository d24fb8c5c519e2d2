/*
 * Lists the quests in an EnhancedScroller and forwards ticks and quest events to
 * QuestOverlayController. The overlay is its own scroller delegate: the cell count comes from
 * Quests, every cell has the prefab's height, and each cell shown is bound to its quest.
 * Initialize stores the game state before the controller runs, and the cells receive that state
 * from here.
 */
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
    public class QuestOverlay : UIOverlay, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;
        public QuestCellView cellViewPrefab;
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

        /// <summary>
        /// One cell a quest, in the quest manager's order.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller) => Quests?.Count ?? 0;

        /// <summary>
        /// Every row has the prefab's height, whatever the quest.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => cellViewPrefab.GetComponent<UnityEngine.RectTransform>().rect.height;

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // The scroller may return a recycled cell, so it is bound to Quests[dataIndex] every
            // time. The prefab must carry a QuestCellView for the cast to work. With Quests null
            // the count is 0, so no cell is asked for.
            var cellView = scroller.GetCellView(cellViewPrefab) as QuestCellView;
            cellView.Initialize(Game, GameView, Quests[dataIndex]);
            return cellView;
        }
    }
}
