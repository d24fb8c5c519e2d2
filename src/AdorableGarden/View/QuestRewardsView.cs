/*
 * Shows the rewards overlay for one quest. Initialize stores the game, game view and quest,
 * rebinds the quest completed and progress events, and then hands setup to QuestRewardsViewExt.
 * The free, ad and prestige buttons and both events forward there with the stored state. OnClose
 * unbinds the events and then runs the base close.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A quest's rewards, claimed free or by ad once the quest is done.
    /// </summary>
    public partial class QuestRewardsView : UIOverlay
    {
        public UIChestInfo[] rewardInfos;
        public UIButton buttonFree;
        public UIButton buttonAds;
        public UIAdsInfo adsInfo;
        public Quest Quest;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Quest quest)
        {
            this.game = game;
            this.gameView = gameView;
            Quest = quest;
            // Unbinding before binding keeps one handler per event when Initialize runs again on a
            // reopened overlay.
            game.ModelEventQuestCompleted -= OnModelEventQuestCompleted;
            game.ModelEventQuestProgressUpdated -= OnModelEventQuestProgressUpdated;
            game.ModelEventQuestCompleted += OnModelEventQuestCompleted;
            game.ModelEventQuestProgressUpdated += OnModelEventQuestProgressUpdated;
            QuestRewardsViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// A closed rewards view no longer follows the quest.
        /// </summary>
        public override void OnClose()
        {
            // Skipped when Initialize never ran, since game would be null.
            if (game != null)
            {
                game.ModelEventQuestCompleted -= OnModelEventQuestCompleted;
                game.ModelEventQuestProgressUpdated -= OnModelEventQuestProgressUpdated;
            }
            // The base close runs whether or not the events were unbound.
            base.OnClose();
        }

        public void OnFreeButtonClick() => QuestRewardsViewExt.OnFreeButtonClick(game, gameView, this);
        public void OnAdsButtonClick() => QuestRewardsViewExt.OnAdsButtonClick(game, gameView, this);
        public void OnPrestigeButtonClick() => QuestRewardsViewExt.OnPrestigeButtonClick(game, gameView, this);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => QuestRewardsViewExt.OnModelEventQuestCompleted(game, gameView, this, eventData);
        public void OnModelEventQuestProgressUpdated(ModelEventQuestProgressUpdatedData eventData) => QuestRewardsViewExt.OnModelEventQuestProgressUpdated(game, gameView, this, eventData);
    }
}
