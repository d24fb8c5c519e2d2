/*
 * Fills a quest's reward panel and reacts to its buttons and quest events. Initialize shows one
 * reward info per reward in the quest's reward choice, hides the spare ones, logs an error when
 * there are fewer infos than rewards, and then sets up the free and ads buttons. Both claim
 * buttons raise ViewEventQuestClaim only once the quest's progress reaches its target, passing 0
 * for the free button and 1 for the ads button. Progress updates refresh the buttons, and a
 * quest-completed event closes the panel.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using I2.Loc;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class QuestRewardsViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView)
        {
            Quest quest = rewardsView.Quest;
            int rewardCount = quest.rewardChoice.GetRewardCount();

            // initialize reward infos
            for (int i = 0; i < rewardsView.rewardInfos.Length; i++)
            {
                // With 2 rewards and 4 infos, infos 0 and 1 are shown and filled, and infos 2 and
                // 3 are hidden.
                if (i < rewardCount)
                {
                    rewardsView.rewardInfos[i].gameObject.SetActive(true);

                    LootChest reward = quest.rewardChoice.GetReward(i);
                    rewardsView.rewardInfos[i].Initialize(game, gameView, reward);
                }
                else // if this is an unused reward info
                {
                    rewardsView.rewardInfos[i].gameObject.SetActive(false);
                }
            }

            // The loop stops at the number of infos, so rewards beyond it are never shown; this
            // only reports the shortfall.
            if (rewardsView.rewardInfos.Length < rewardCount)
            {
                SkyDebug.LogError("[QuestRewardsViewExt].Initialize Not enough reward UIs");
            }

            InitializeButtons(game, gameView, rewardsView);
        }

        public static void OnFreeButtonClick(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView)
        {
            Quest quest = rewardsView.Quest;

            // Progress is checked again here rather than relying on the button state set by
            // InitializeButtons.
            if (quest.curProgress >= quest.tgtProgress)
            {
                gameView.ViewEventQuestClaim?.Invoke(EventDataPool.instance.GetViewEventQuestClaimData(0));
            }
            else
            {
                SkyDebug.LogError("[QuestRewardsViewExt].OnFreeButtonClick Quest not completed");
            }
        }

        public static void OnAdsButtonClick(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView)
        {
            Quest quest = rewardsView.Quest;

            if (quest.curProgress >= quest.tgtProgress)
            {
                gameView.ViewEventQuestClaim?.Invoke(EventDataPool.instance.GetViewEventQuestClaimData(1));
            }
            else
            {
                SkyDebug.LogError("[QuestRewardsViewExt].OnAdsButtonClick Quest not completed");
            }
        }

        public static void OnPrestigeButtonClick(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView)
        {
            // The prestige view is built from a Resources prefab on the shared overlay sub view,
            // initialized with the garden game and view, and then opened. Create is called on
            // every click.
            var gardenPrestigePrefab = new SkyAssetPrefab(
                AssetLoadType.Resource,
                "gardengame/ui/prestige/prefabs",
                "GardenPrestigeView");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var gardenPrestigeView = overlaySubView.Create<GardenPrestigeView>(gardenPrestigePrefab);
            gardenPrestigeView.Initialize(game, gameView);
            overlaySubView.Open(gardenPrestigeView);
        }

        public static void OnModelEventQuestCompleted(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView, ModelEventQuestCompletedData eventData)
        {
            // Closes the panel when the quest-completed event arrives.
            rewardsView.RequestClose();
        }

        public static void OnModelEventQuestProgressUpdated(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView, ModelEventQuestProgressUpdatedData eventData)
        {
            InitializeButtons(game, gameView, rewardsView);
        }

        private static void InitializeButtons(GardenGame game, GardenGameView gameView, QuestRewardsView rewardsView)
        {
            Quest quest = rewardsView.Quest;

            // Progress at or above the target enables both buttons with the Get text; below it,
            // both show the in-progress text and become Inactive. For example, 3 of 5 gives
            // Inactive and 5 of 5 gives Active.
            bool canClaim = quest.curProgress >= quest.tgtProgress;
            string statusText = canClaim ? ScriptLocalization.Word.Get : ScriptLocalization.Common.InProgress;

            UIButton buttonFree = rewardsView.buttonFree;
            buttonFree.buttonText.SetText(statusText);
            buttonFree.buttonState = canClaim ? ButtonState.Active : ButtonState.Inactive;

            rewardsView.adsInfo.Initialize(game, gameView, null);

            var buttonAds = rewardsView.buttonAds;

            buttonAds.buttonText.SetText(statusText);
            buttonAds.buttonState = canClaim ? ButtonState.Active : ButtonState.Inactive;

        }
    }
}
