/*
 * Fills and refreshes one quest row: a description, a progress bar of count against target, a
 * pooled list of reward chests, and panels chosen from the quest's state. The progress and
 * completed event handlers update only parts of the row. A claim click is forwarded to the game
 * view as a quest-complete request keyed by the quest type.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class QuestCellViewController
	{
		public static void OnInitialize(CoreGame game, CoreGameView gameView, QuestCellView cellView, Quest quest)
		{
			cellView.descText.SetText(quest.GetDescription());

			cellView.progressBar.UpdateMaxValue(0, quest.target);
			cellView.progressBar.UpdateValue(0, quest.count);

			// Releases the pool first so reward chests from an earlier binding of this cell do not
			// remain.
			cellView.uiRewardPool.ReleaseAll();
			foreach (var chest in quest.rewards)
			{
				cellView.uiRewardPool.Get<UIChest>().Initialize(game, gameView, chest);
			}

			// State index: 0 while count is below target, 1 when the target is reached and the
			// reward is unclaimed, 2 once claimed. A claimed flag is ignored while count is below
			// target. Example: count 5, target 5, unclaimed gives 1.
			short completedIndex = 0;

			if (quest.count < quest.target)
			{
				completedIndex = 0;				
			}
			else if (quest.isRewardClaimed)
			{
				completedIndex = 2;
            }
			else
			{
				completedIndex = 1;			
            }
	
			var isNotCompleteActive = completedIndex == 0;
            // Null entries in either panel list are skipped.
            foreach (var notCompleted in cellView.notCompletedPanels)
			{
				if (notCompleted != null)
					notCompleted.SetActive(isNotCompleteActive);
			}
			
			var isCompleteActive = completedIndex == 1;
			foreach (var completed in cellView.completedPanels)
			{
				if (completed != null)
					completed.SetActive(isCompleteActive);
			}

			cellView.claimedPanel.SetActive(completedIndex == 2);
		}

		public static void OnModelEventQuestProgressed(CoreGame game, CoreGameView gameView, QuestCellView cellView, Quest quest)
		{
			cellView.progressBar.UpdateMaxValue(0, quest.target);
			cellView.progressBar.UpdateValue(0, quest.count);
		}
		
		/// <summary>
		/// Sets only notClaimedPanel and claimedPanel; the notCompleted and completed panel lists
		/// set by OnInitialize are left as they were.
		/// </summary>
		public static void OnModelEventQuestCompleted(CoreGame game, CoreGameView gameView, QuestCellView cellView, Quest quest)
		{
			cellView.notClaimedPanel.SetActive(!quest.isRewardClaimed);
       		cellView.claimedPanel.SetActive(quest.isRewardClaimed);
		}

		public static void OnClaimButtonClick(CoreGame game, CoreGameView gameView, QuestCellView cellView, Quest quest)
		{
			 // The request data comes from the shared EventDataPool and carries only the quest
			 // type.
			 gameView.OnViewEventRequestQuestComplete(EventsData.EventDataPool.instance.GetViewEventRequestQuestCompleteData(quest.questType));
		}
	}
}
