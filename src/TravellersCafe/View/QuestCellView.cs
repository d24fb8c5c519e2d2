/*
 * Shows one quest row, bound by Initialize and driven by QuestCellViewController. The quest
 * overlay calls Initialize each time the scroller hands it a cell for a quest. A recycled cell is
 * therefore bound again to its new quest before it shows.
 */
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One quest in the quest list: its task, progress, reward and claim button.
    /// </summary>
    public partial class QuestCellView : EnhancedScrollerCellView
    {
        public GameObject claimedPanel;
        public GameObject[] completedPanels;
        public TMP_Text descText;
        public GameObject notClaimedPanel;
        public GameObject[] notCompletedPanels;
        public UIProgressBar progressBar;
        public UIObjectPool uiRewardPool;

        public Quest Quest { get; private set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, Quest quest)
        {
            Game = game;
            GameView = gameView;
            Quest = quest;
            QuestCellViewController.OnInitialize(game, gameView, this, quest);
        }

        /// <summary>
        /// These handlers take the quest as an argument and pass that on, not the stored Quest.
        /// </summary>
        public void OnModelEventQuestProgressed(Quest quest) => QuestCellViewController.OnModelEventQuestProgressed(Game, GameView, this, quest);
        public void OnModelEventQuestCompleted(Quest quest) => QuestCellViewController.OnModelEventQuestCompleted(Game, GameView, this, quest);
        public void OnClaimButtonClick(Quest quest) => QuestCellViewController.OnClaimButtonClick(Game, GameView, this, quest);
    }
}
