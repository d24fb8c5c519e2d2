/*
 * Completes a quest when the view requests it and pays out the quest's rewards. It finds the first
 * quest of the requested type and requires that its count has reached its target and that its
 * reward is not yet claimed. It then grants each reward, marks the quest complete, adds one to the
 * quest complete stat and plays the loot gain animation. A failed check throws a UnityException
 * rather than logging and returning.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventRequestQuestCompletedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventRequestQuestCompleteData)myEventData;
			if (context.game.questManager.quests == null)
			{
				throw new UnityEngine.UnityException($"[{nameof(ViewEventRequestQuestCompletedAIHandler)}].{nameof(ExecuteInternal)} GuidedTask is null");
			}

			int questIndex = -1;
			// Only the first quest with a matching type is used, even if several share it.
			for (int i = 0; i < context.game.questManager.quests.Count; i++)
			{
				if (context.game.questManager.quests[i].questType == eventData.questType)
				{
					questIndex = i;
					break;
				}
			}

			if (questIndex < 0)
			{
				throw new UnityEngine.UnityException($"[{nameof(ViewEventRequestQuestCompletedAIHandler)}].{nameof(ExecuteInternal)} failed to find quest of type: " + eventData.questType.ToString());
			}

			var quest = context.game.questManager.quests[questIndex];
			// Example: a count of 4 against a target of 5 throws, while a count of 5 or more
			// passes.
			if (quest.count < quest.target)
			{
				throw new UnityEngine.UnityException($"[{nameof(ViewEventRequestQuestCompletedAIHandler)}].{nameof(ExecuteInternal)} quest not complete: " + eventData.questType.ToString() + " count: " + quest.count.ToString() + " vs " + quest.target.ToString());
			}

			if (quest.isRewardClaimed)
			{
				throw new UnityEngine.UnityException($"[{nameof(ViewEventRequestQuestCompletedAIHandler)}].{nameof(ExecuteInternal)} reward already claimed: " + eventData.questType.ToString());
			}

			// A quest with a null reward array returns here before CompleteQuest, so it is not
			// marked complete.
			if (quest.rewards == null)
			{
				return;
			}

			// Rewards are granted one at a time in array order before the quest is completed.
			for (int i = 0; i < quest.rewards.Length; i++)
			{
				context.game.GrantLoot(quest.rewards[i], null, null, true, "QuestComplete");
			}

			context.game.CompleteQuest(quest.questType);
			context.game.ModifyPlayStats(PlayStats.QuestComplete, 1);

			context.view.GetSubView<LootGainSubView>().PlayLootGain(
				context.game, context.view, quest.rewards, null,
				new LootGainSubView.LootGainOverlayOptions() { showItemListOnly = true },
				true, default(LootGainSubView.FlyupOptions),
				() =>
				{
					// Resource views are synced only after the loot gain animation finishes.
					ViewUtil.SyncAllResourceViewsByChests(context.game, context.view, quest.rewards);
				});
		}
	}
}
