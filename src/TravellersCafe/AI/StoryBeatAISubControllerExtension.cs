/*
 * Runs story beats. A four-per-second tick picks the story after the last completed one once its
 * preview requirements are met, marks its decor slot and/or spawns its special unit as targets,
 * and records nextStoryId. The per-frame update watches those targets for a click and opens a
 * start overlay, whose callback starts TellStory as a coroutine. TellStory holds tutorial, input
 * and pause locks while the story plays, grants rewards, clears targets, advances the completed
 * chapter, and waits for the loot overlay before releasing everything. A non-null storyCoroutine
 * serves as the busy flag that blocks clicks and second starts.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
	public static class StoryBeatAISubControllerExtension
	{
		public static void OnUpdate(GameLogicContext context, StoryBeatAISubController controller, float deltaTime)
		{
			OnUpdateCheckDecorSlot(context, controller, deltaTime);
			OnUpdateCheckUnit(context, controller, deltaTime);
		}

		/// <summary>
		/// lastTargetUnitId is the special unit from the last finished story; once that unit no
		/// longer exists it is reset to -1, which lets StartNextStory proceed, so a new story waits
		/// until the previous guest has left.
		/// </summary>
		public static void OnUpdateFourFPS(GameLogicContext context, StoryBeatAISubController controller)
		{
			//check special unit still exists
			if (context.game.storyManager.lastTargetUnitId > 0)
			{
				Unit unit = context.game.GetUnitByInstanceId(context.game.storyManager.lastTargetUnitId);
				if (unit == null)
				{
					context.game.storyManager.lastTargetUnitId = -1;
				}
			}

			StartNextStory(context, controller);
		}

		private static void OnUpdateCheckUnit(GameLogicContext context, StoryBeatAISubController controller, float deltaTime)
		{
			// Nothing to watch without a target unit, and clicks are ignored while a story is
			// playing.
			if (context.game.storyManager.targetUnitId <= 0 || controller.storyCoroutine != null)
			{
				return;
			}

			Unit specialUnit = context.game.GetUnitByInstanceId(context.game.storyManager.targetUnitId);
			AIUnit aiUnit = specialUnit != null ? context.ai.GetAIUnit(specialUnit.instanceId) : null;
			if (specialUnit == null || aiUnit == null)
			{
				return;
			}

			// A negative index means the unit has no AIActionSpecialUnit, so there is no story
			// action to follow.
			int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();

			//Verify active action
			if (actionIndex < 0)
			{
				return;
			}

			var action = aiUnit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
			if (action.status == AIActionStatus.Completed)
			{
				// Story has already been completed. No need to wait for target to go back doing other things
				return;
			}

			//Verify unit state
			if (specialUnit.unitState == null || !(specialUnit.unitState is UnitStateStory))
			{
				// A unit that is not yet in a story state, for example one just spawned, is given
				// one for nextStoryId so it becomes clickable; the click itself is handled on a
				// later frame.
				specialUnit.SetUnitState(new UnitStateStory(context.game.storyManager.nextStoryId));
			}
			else
			{
				UnitStateStory state = specialUnit.unitState as UnitStateStory;
				if (state.isClicked)
				{
					// Clearing the flag first means one overlay per click rather than one per
					// frame.
					state.isClicked = false;
					OpenStartNextStoryOverlay(context, controller, state.storyId);
				}
			}

		}

		private static void OnUpdateCheckDecorSlot(GameLogicContext context, StoryBeatAISubController controller, float deltaTime)
		{
			if (context.game.storyManager.targetDecorSlotId == null || controller.storyCoroutine != null)
			{
				return;
			}

			DecorSlot decorSlot = context.game.GetDecorSlot(context.game.storyManager.targetDecorSlotId);

			//Verify unit state
			DecorSlotStateStory state = decorSlot?.decorSlotState as DecorSlotStateStory;
			// A missing slot also ends here, because the null-conditional above leaves state null.
			if (state == null)
			{
				return;
			}

			if (state.isClicked)
			{
				state.isClicked = false;
				OpenStartNextStoryOverlay(context, controller, state.storyId);
			}
		}

		private static void OpenStartNextStoryOverlay(GameLogicContext context, StoryBeatAISubController controller, string storyId)
		{
			SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.ASSET_BUNDLES, "shared/story/prefabs", "StartNextStoryOverlay");
			StartNextStoryOverlay startNextStoryOverlay =	UIOverlayController.instance.CreateOverlay<StartNextStoryOverlay>(assetPrefab);
			startNextStoryOverlay.Initialize(context.game, context.view, storyId);
			startNextStoryOverlay.onStartStory -= () => StartStory(context, controller, storyId);
			// When the player confirms, the overlay raises onStartStory, which goes through
			// StartStory and its busy check.
			startNextStoryOverlay.onStartStory += () => StartStory(context, controller, storyId);
			startNextStoryOverlay.Open();
		}

		public static void StartStory(GameLogicContext context, StoryBeatAISubController controller, string storyId)
		{
			// Only one story may play; a second start while one is running is ignored, so the
			// running story keeps and releases its own locks.
			if (controller.storyCoroutine != null)
			{
				SkyDebug.LogError("[StoryBeatAISubControllerExtension].StartStory a storyCoroutine already exists");
				return;
			}

			// The coroutine runs on the view; keeping its handle marks the controller busy until
			// TellStory clears it as its last step.
			controller.storyCoroutine = context.view.StartCoroutine(TellStory(context, controller, storyId));
		}

		private static IEnumerator TellStory(GameLogicContext context, StoryBeatAISubController controller, string storyId)
		{
			SkyAnalytics.LogStoryStarted(storyId);
			StoryData storyData = StoryData.GetStoryById(storyId);

			// tutorial lock and input lock to prevent user stopping out
			context.ai.tutorialAI.IncTutorialLock("StoryBeat");
			TutorialSubViewController.StartInputLock();

			// The three locks are released only after the loot overlay finishes, in reverse order.
			context.ai.IncPauseLock("StoryBeat");

			// Target states are cleared before playing so the slot or unit is not clickable during
			// the story.
			if (context.game.storyManager.targetDecorSlotId != null)
			{
				context.game.GetDecorSlot(context.game.storyManager.targetDecorSlotId)?.SetDecorSlotState(null);
			}

			if (context.game.storyManager.targetUnitId >= 0)
			{
				context.game.GetUnitByInstanceId(context.game.storyManager.targetUnitId)?.SetUnitState(null);
			}

			// Rewards and state changes wait until the story data's own coroutine has finished.
			yield return storyData.TellStory(context);

			// Grant loot
			foreach (LootData.Chest lootData in storyData.rewards)
			{
				context.game.GrantLoot(lootData);
			}

			if (context.game.storyManager.targetDecorSlotId != null)
			{
				context.game.GetDecorSlot(context.game.storyManager.targetDecorSlotId)?.SetDecorSlotState(null);
				context.game.storyManager.targetDecorSlotId = null;
			}

			if (context.game.storyManager.targetUnitId >= 0)
			{
				context.game.GetUnitByInstanceId(context.game.storyManager.targetUnitId)?.SetUnitState(null);

				//Set next action of unit to complete after target
				AIUnit aiUnit = context.ai.GetAIUnit(context.game.storyManager.targetUnitId);
				int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
				var action = aiUnit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
				// Marking the action Completed lets the unit move on, and makes OnUpdateCheckUnit
				// stop putting it back into a story state.
				action.status = AIActionStatus.Completed;

				// Holding the finished unit's id in lastTargetUnitId keeps StartNextStory idle
				// until that unit has gone.
				context.game.storyManager.lastTargetUnitId = context.game.storyManager.targetUnitId;
				context.game.storyManager.targetUnitId = -1;
			}

			context.game.SetLastCompletedStoryChapter(storyData.mainChapter, storyData.subChapter);
			// A null nextStoryId lets StartNextStory choose the following story on a later tick.
			context.game.storyManager.nextStoryId = null;

			SkyAnalytics.LogStoryCompleted(storyId);

			LootGainSubView lootGainSubView = context.view.GetSubView<LootGainSubView>();
			bool isLootGainOverlayDone = false;
			context.view.StartCoroutine(LootGainSubViewController.PlayLootGainOverlayThenFlyUp(
			context.game,
			context.view,
			lootGainSubView,
			storyData.rewards,
			null,
			new LootGainSubView.LootGainOverlayOptions(I2.Loc.ScriptLocalization.Story.StoryCompleted, false),
			new LootGainSubView.FlyupOptions(),
			() =>
			{
				isLootGainOverlayDone = true;
			}));// show lootgainoverlay after the story done
			// The completion callback of the loot overlay sets the flag; until then this loop
			// yields one frame at a time.
			while (!isLootGainOverlayDone)
			{ // wait until the lootgain overlay flyup
				yield return null;
			}

			TutorialSubViewController.EndInputLock();
			context.ai.DecPauseLock("StoryBeat");
			context.ai.tutorialAI.DecTutorialLock("StoryBeat");

			controller.storyCoroutine = null;
		}

		private static void StartNextStory(GameLogicContext context, StoryBeatAISubController controller)
		{
			// A pending story, including the "N/A" marker, stops further selection until
			// nextStoryId is cleared.
			if (context.game.storyManager.nextStoryId != null)
			{
				return;
			}

			if (context.game.storyManager.lastTargetUnitId > 0)
			{
				return;
			}

			//Get next story
			int mainChap, subChap;
			context.game.GetLastCompletedStoryChapter(out mainChap, out subChap);
			int nextMainChap = mainChap;
			int nextSubChap = subChap + 1;
			// Example: last completed 2.3; if chapter 2 has three stories the chapter is complete
			// and the next is 3.1, otherwise 2.4. With nothing completed (mainChap 0) the next is
			// 1.1.
			if (IsChapterComplete(mainChap, subChap))
			{
				nextMainChap = mainChap + 1;
				nextSubChap = 1;
			}

			//verify story revealing conditions
			StoryData[] stories = StoryData.GetStoriesByChapter(nextMainChap);
			if (stories == null || nextSubChap > stories.Length)
			{
				// "N/A" means there is no further story; being non-null, it halts selection.
				context.game.storyManager.nextStoryId = "N/A";
				return;
			}

			// Sub-chapters are 1-based, so sub-chapter n is stories[n - 1].
			int index = nextSubChap - 1;
			StoryData storyData = stories[index];
			bool isHaveEnough = true;
			if (storyData.previewReq != null)
			{
				foreach (LootData.Chest requirement in storyData.previewReq)
				{
					if (!context.game.IsHaveEnough(requirement))
					{
						isHaveEnough = false;
						break;
					}
				}
			}

			if (!isHaveEnough)
			{
				// Unmet requirements leave nothing set, so the check simply repeats on the next
				// tick.
				return;
			}

			// Targets are reset so a story without a slot or guest leaves none behind.
			context.game.storyManager.targetUnitId = -1;
			context.game.storyManager.targetDecorSlotId = null;
			if (storyData.decorSlotId != null)
			{
				DecorSlot decorSlot = context.game.GetDecorSlot(storyData.decorSlotId);
				decorSlot.SetDecorSlotState(new DecorSlotStateStory
				{
					storyId = storyData.templateId
				});
				context.game.storyManager.targetDecorSlotId = decorSlot.templateId;
			}

			AIDispatchSpecialUnit dispatcher = context.ai.aiSpecialUnits;

			if (storyData.specialGuestId != null)
			{
				if (dispatcher.IsAtMaxCapacityManual())
				{
					return;
				}
			}

			if (storyData.specialGuestId != null)
			{
				// enough space for special unit
				if (dispatcher.IsAtMaxCapacityManual())
				{
					return;
				}

				// If the dispatcher is full the method returns above with nextStoryId still null,
				// so selection repeats later, re-marking the decor slot; otherwise the spawned
				// unit's id becomes the target that OnUpdateCheckUnit watches.
				long instanceId = dispatcher.StorySpawnedSpecialUnit(context, storyData.specialGuestId);
				context.game.storyManager.targetUnitId = instanceId;
			}

			// Set last, so a story is only recorded once all of its targets are in place.
			context.game.storyManager.nextStoryId = storyData.templateId;
		}

		private static bool IsChapterComplete(int mainChap, int subChap)
		{
			if (mainChap <= 0)
			{
				return true;
			}
			StoryData[] stories = StoryData.GetStoriesByChapter(mainChap);
			if (stories == null)
			{
				return true;// should not happen
			}
			// A chapter with four stories is complete at sub-chapter 4 or above.
			return subChap >= stories.Length;
		}
	}
}
