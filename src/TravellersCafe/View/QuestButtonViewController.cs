/*
 * Drives the alert badge on the quest button from quest model state. OnInitialize and the three
 * model-event handlers all recompute the badge through UpdateAlert. The badge shows when some
 * quest has reached its target with its reward unclaimed, or when quests were generated after the
 * stored check time, and it stays hidden until the basic tutorial is done. OnButtonClick opens the
 * quest overlay and stores the current generation time in PlayerPrefs before recomputing, which
 * clears the new-quests part of the alert.
 */
using UnityEngine;

using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class QuestButtonViewController
	{
		#region public functions
		public static void OnInitialize(CoreGame game, CoreGameView gameView, QuestButtonView buttonView)
		{
			// UpdateAlert reads questGeneratedAt from the quest manager without a guard when no
			// quest is claimable, so it is only reached here once a manager exists.
			if (game.questManager == null)
			{
				return;
			}

			UpdateAlert(game, buttonView);
		}

		public static void UpdateAlert(CoreGame game, QuestButtonView buttonView)            
		{
			var questList = game.questManager?.quests;
			bool showAlert = false;
			if (questList != null)
			{
				foreach (var quest in questList)
				{
					if (quest.count >= quest.target && !quest.isRewardClaimed)
					{
						showAlert = true;
						break;
					}
				}
			}

			// Compares whole Unix seconds. If nothing valid is stored, GetLastQuestCheckTime
			// returns the default DateTimeOffset, whose Unix seconds are far below zero, so any
			// generation time counts as new. Example: stored 1000 and generated 1200 turns the
			// alert on.
			if (!showAlert)
			{
				var questGenAt = game.questManager.questGeneratedAt;
				var lastQuestCheckAt = GetLastQuestCheckTime();
				if (lastQuestCheckAt.ToUnixTimeSeconds() < questGenAt.ToUnixTimeSeconds())
				{
					showAlert = true;
				}
			}

			// The tutorial gate overrides both conditions above.
			if (!game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
			{
				showAlert = false;
			}

			buttonView.anchorAlert.AddOrRemoveChild(showAlert);
		}

		public static void OnButtonClick(CoreGame game, CoreGameView gameView, QuestButtonView buttonView)
		{
			var overlay = MonoBehaviourSingleton<UIOverlayController>.instance?.CreateOverlay<QuestOverlay>(buttonView.questOverlayPrefab, null, true);
			overlay.Initialize(game, gameView);
			overlay.Open();

			// Stored after opening so the following UpdateAlert sees a check time equal to the
			// generation time and drops the new-quests alert. Quests that are complete but
			// unclaimed still keep the badge on.
			SetLastQuestCheckTime(game);
			UpdateAlert(game, buttonView);
		}
		#endregion

		#region private functions
		private static void SetLastQuestCheckTime(CoreGame game)
		{
			// Stores the quest generation time, not the current clock, as a seconds string.
			// GetLastQuestCheckTime reads the same key.
			PlayerPrefs.SetString("TC_Quest_LastGenerateAt", game.questManager.questGeneratedAt.ToUnixTimeSeconds().ToString());
		}

		private static System.DateTimeOffset GetLastQuestCheckTime()
		{
			var lastQuestCheckSec = PlayerPrefs.GetString("TC_Quest_LastGenerateAt", null);
			
			long unixTimeSecond;

			// A missing, empty or non-numeric value falls through to the default DateTimeOffset.
			if (!string.IsNullOrEmpty(lastQuestCheckSec) && long.TryParse(lastQuestCheckSec, out unixTimeSecond))
			{
				return System.DateTimeOffset.FromUnixTimeSeconds(unixTimeSecond);
			}

			return new System.DateTimeOffset();
		}
		#endregion

		#region when model events
		/// <summary>
		/// All three event handlers ignore their payload and rerun OnInitialize.
		/// </summary>
		public static void OnModelEventNewQuest(CoreGame game, CoreGameView gameView, QuestButtonView buttonView, ModelEventNewQuestData eventData)
		{
			OnInitialize(game, gameView, buttonView);
		}

		public static void OnModelEventQuestProgressed(CoreGame game, CoreGameView gameView, QuestButtonView buttonView, ModelEventQuestProgressedData eventData)
		{
			OnInitialize(game, gameView, buttonView);
		}

		public static void OnModelEventQuestCompleted(CoreGame game, CoreGameView gameView, QuestButtonView buttonView, ModelEventQuestCompletedData eventData)
		{
			OnInitialize(game, gameView, buttonView);
		}
		#endregion
	}
}
