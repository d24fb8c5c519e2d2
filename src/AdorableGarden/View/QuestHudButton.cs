/*
 * Runs the quest HUD panel. OnInitialize stores the game and game view, rebinds four quest model
 * events (new quest, progress, completion and the count of completed quests), and then hands setup
 * to QuestHudButtonExt. Each handler and the click forward there with the stored state. OnDestroy
 * unbinds the events, but only for a panel that was initialized.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD panel of the current quest: its progress, its reward and the quests done this chapter.
    /// </summary>
    public class QuestHudButton : HeadsUpDisplayButton
    {
        public GameObject mainPanel;
        public GameObject inProgressPanel;
        public GameObject completedPanel;
        public GameObject prestigePanel;
        public SkyAssetSpriteRenderer iconRndr;
        public TMP_Text descText;
        public TMP_Text curProgressText;
        public TMP_Text maxProgressText;
        public TMP_Text prestigeText;
        public UIProgressBar progressBar;
        public UIChestInfo rewardInfo;
        public UIChestInfo completedRewardInfo;
        public UIObjectPool prestigeRewardsPool;
        public Animator numQuestBarFirst;
        public Animator numQuestBarLast;
        public UIObjectPool numQuestBarMidPool;
        public SkyAssetPrefab prestigeViewPrefab;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Unbinding first keeps a single binding per event if OnInitialize runs again on the
            // same panel.
            Unsubscribe();
            // These lines, like Unsubscribe, dereference game, so they must follow the field
            // assignment; a null game throws here.
            game.ModelEventQuestNew += OnModelEventQuestNew;
            game.ModelEventQuestProgressUpdated += OnModelEventQuestProgressUpdated;
            game.ModelEventQuestCompleted += OnModelEventQuestCompleted;
            game.ModelEventNumQuestCompletedUpdated += OnModelEventNumQuestCompletedUpdated;
            QuestHudButtonExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Stops showing the model's quest events (before subscribing again, and when the panel goes).
        /// </summary>
        void Unsubscribe()
        {
            game.ModelEventQuestNew -= OnModelEventQuestNew;
            game.ModelEventQuestProgressUpdated -= OnModelEventQuestProgressUpdated;
            game.ModelEventQuestCompleted -= OnModelEventQuestCompleted;
            game.ModelEventNumQuestCompletedUpdated -= OnModelEventNumQuestCompletedUpdated;
        }

        void OnDestroy()
        {
            // A panel destroyed before OnInitialize has no game, and Unsubscribe would throw on
            // the null reference.
            if (game != null)
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// OnInitialize does not call this itself; it runs only when other code calls it after
        /// setup.
        /// </summary>
        public void OnPostInitialize() => QuestHudButtonExt.OnPostInitialize(game, gameView, this);
        public void OnButtonClick() => QuestHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventQuestNew(ModelEventQuestNewData eventData) => QuestHudButtonExt.OnModelEventQuestNew(game, gameView, this, eventData);
        public void OnModelEventQuestProgressUpdated(ModelEventQuestProgressUpdatedData eventData) => QuestHudButtonExt.OnModelEventQuestProgressUpdated(game, gameView, this, eventData);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => QuestHudButtonExt.OnModelEventQuestCompleted(game, gameView, this, eventData);
        public void OnModelEventNumQuestCompletedUpdated(ModelEventNumQuestCompletedUpdatedData eventData) => QuestHudButtonExt.OnModelEventNumQuestCompletedUpdated(game, gameView, this, eventData);
    }
}
