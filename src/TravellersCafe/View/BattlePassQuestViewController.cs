/*
 * Shows up to three quests from questManager in the anchor slots of a quest view, with a countdown
 * to the next quest refresh when there are none. OnInitialize rebuilds the quest list, then the
 * cell views, then the timer, and it runs again on a new quest and after a completion. Progress
 * and completion events go to the cell whose quest has the same questType. A completion runs as a
 * coroutine stored in CompleteQuestCoroutine. It waits until the battle pass overlay is in front
 * and then one more second before rebuilding, and a later completion or OnUnload stops a pending
 * one.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using System;
using System.Collections;
using UnityEngine;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class BattlePassQuestViewController
	{
		// ----------------------------------------------
		// Initialize / Unload
		// ----------------------------------------------

		public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, bool isDelayLoad)
		{
			// The order matters: InitializeCellViews and UpdateTimer both read questView.Quests,
			// which InitializeData fills.
			InitializeData(game, gameView, questView);
			InitializeCellViews(game, gameView, questView, isDelayLoad);
			UpdateTimer(game, questView);
		}

		public static void OnUnload(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView)
		{
			foreach (var item in questView.anchorQuestViews)
			{
				item.Unload();
			}
			// With Quests set to null, UpdateTimer and InitializeCellViews return early until the
			// next initialize, so the four-times-a-second update does nothing after unload.
			questView.Quests = null;

			// A pending completion coroutine is stopped here so it cannot run OnInitialize on an
			// unloaded view.
			if (questView.CompleteQuestCoroutine != null)
			{
				questView.StopCoroutine(questView.CompleteQuestCoroutine);
				questView.CompleteQuestCoroutine = null;
			}
		}

		// ----------------------------------------------
		// Update
		// ----------------------------------------------

		public static void OnUpdateFourFPS(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, float deltaTime)
		{
			UpdateTimer(game, questView);
		}

		// ----------------------------------------------
		// Event Handlers
		// ----------------------------------------------

		public static void OnModelEventNewQuest(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, ModelEventNewQuestData eventData)
		{
			OnInitialize(game, gameView, questView, false);
		}

		public static void OnModelEventQuestProgressed(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, ModelEventQuestProgressedData eventData)
		{
			// A quest that is not among the displayed ones has no matching cell, and its progress
			// is not shown.
			var cellView = GetCellViewByQuest(questView, eventData.quest);
			if (cellView != null)
			{
				QuestCellViewController.OnModelEventQuestProgressed(game, gameView, cellView, eventData.quest);
			}
		}

		public static void OnModelEventQuestCompleted(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, ModelEventQuestCompletedData eventData)
		{
			// StartCoroutine runs HandleQuestCompleted up to its first yield, so the cell's
			// completion display happens at once. Stopping an earlier coroutine therefore drops
			// only its delayed rebuild, which the new coroutine's rebuild replaces.
			if (questView.CompleteQuestCoroutine != null)
			{
				questView.StopCoroutine(questView.CompleteQuestCoroutine);
			}

			questView.CompleteQuestCoroutine = questView.StartCoroutine(HandleQuestCompleted(game, gameView, questView, eventData));
		}

		// ----------------------------------------------

		private static void InitializeData(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView)
		{
			// The existing list is cleared and reused rather than reallocated.
			if (questView.Quests == null)
			{
				questView.Quests = new System.Collections.Generic.List<Quest>();
			}
			else
			{
				questView.Quests.Clear();
			}

			// Only the first three quests are taken. For example, five quests give indexes 0 to 2,
			// and two quests give both. A null quest list leaves this list empty, which makes
			// UpdateTimer show the countdown.
			int maxQuestCount = 3;

			if (game.questManager.quests != null)
			{
				int curQuestCount = game.questManager.quests.Count;
				for (int i = 0; i < maxQuestCount; i++)
				{
					if (i >= curQuestCount) break;
					questView.Quests.Add(game.questManager.quests[i]);
				}
			}
		}

		// ----------------------------------------------

		private static void InitializeCellViews(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, bool isDelayLoad)
		{
			if (questView.Quests == null) return;

			var cellViewCount = questView.anchorQuestViews.Length;
			var questCount = questView.Quests.Count;
			// Slot i shows Quests[i]. Slots past the quest count have their child removed, and
			// quests past the slot count are not shown.
			for (int i = 0; i < cellViewCount; i++)
			{
				if (i < questCount)
				{
					questView.anchorQuestViews[i].AddOrGetChild<QuestCellView>().Initialize(game, gameView, questView.Quests[i]);
				}
				else
				{
					questView.anchorQuestViews[i].RemoveChild();
				}
			}
		}

		private static void UpdateTimer(Miraren.TravellersCafe.Core.CoreGame game, BattlePassQuestView questView)
		{
			if (questView.Quests == null) return;

			// The timer's parent object is shown only while no quests are listed.
			if (questView.Quests.Count == 0)
			{
				questView.timerText.transform.parent.gameObject.SetActive(true);

				// The time left is the refresh time minus server UTC, floored at zero so a passed
				// refresh shows zero instead of a negative span.
				var nextRefreshAt = game.GetQuestsRefreshAt() - ServerTimeSubManager.serverTimeUtc;
				if (nextRefreshAt < TimeSpan.Zero)
				{
					nextRefreshAt = TimeSpan.Zero;
				}
				questView.timerText.SetText(TimeUtil.GetTimeSpanString(nextRefreshAt,
									TimeUtil.TimeSpanFormat.Dd_HH_MmSs_24));
			}
			else
			{
				questView.timerText.transform.parent.gameObject.SetActive(false);
			}
		}

		// ----------------------------------------------

		private static QuestCellView GetCellViewByQuest(BattlePassQuestView questView, Quest quest)
		{
			// Returns the cell of the first listed quest with the same questType. This relies on
			// InitializeCellViews putting Quests[i] in anchorQuestViews[i].
			if (quest == null) return null;
			if (questView.Quests != null)
			{
				for (int i = 0; i < questView.Quests.Count; i++)
				{
					if (questView.Quests[i] == null) continue;
					if (questView.Quests[i].questType == quest.questType)
					{
						return questView.anchorQuestViews[i].GetChild<QuestCellView>();
					}
				}
			}
			return null;
		}

		private static IEnumerator HandleQuestCompleted(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassQuestView questView, ModelEventQuestCompletedData eventData)
		{
			var cellView = GetCellViewByQuest(questView, eventData.quest);
			if (cellView != null)
			{
				QuestCellViewController.OnModelEventQuestCompleted(game, gameView, cellView, eventData.quest);
			}

			// After one skipped frame, the check repeats every frame until a BattlePassOverlay is
			// the front overlay, so the rebuild waits while any other overlay is on top.
			yield return null;

			while (!(UIOverlayController.instance.GetFrontOverlay() is BattlePassOverlay))
			{
				yield return null;
			}

			// The extra second keeps the completed cell on screen before the list is rebuilt.
			yield return new WaitForSeconds(1f);

			OnInitialize(game, gameView, questView, false);

			// The handle is cleared so that OnUnload or the next completion does not try to stop a
			// coroutine that has already finished.
			questView.CompleteQuestCoroutine = null;
		}
	}
}
