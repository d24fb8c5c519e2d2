/*
 * Drives a story trigger on a unit through its click-wait state's status. A negative status waits,
 * and zero tries to start the next story once. If the story cannot start yet, a popup is shown and
 * the unit keeps waiting. If it can, completion comes only through the callback StartStory
 * receives.
 */
using UnityEngine;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.Util;
using Miraren.Analytics;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	public class AIActionStory : AIAction
	{
		private float waitSec = 15f;

		public AIActionStory(long instanceId) : base(instanceId)
		{
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{
			// The first update installs the wait state and returns, so its status is read from the
			// next update on.
			if (unit.unitState == null || !(unit.unitState is UnitStateStoryWaitForClick))
			{
				unit.SetUnitState(new UnitStateStoryWaitForClick());
				return;
			}

			UnitStateStoryWaitForClick state = (UnitStateStoryWaitForClick)unit.unitState;
			if (state.status < 0)
			{
				// Still waiting.
				return;
			}

			if (state.status == 0)
			{
				// A missing story definition throws instead of being skipped.
				if (StoryDef.GetStoryById(context.game.storyManager.nextStoryId) == null)
				{
					throw new UnityException("[AIActionStory].OnUpdate Story Def could not be found: " + context.game.storyManager.nextStoryId);
				}

				if (!StoryBeatAISubControllerExt.IsCanStartStory(context.game, context.game.storyManager.nextStoryId))
				{
					var popupDialogSubView = MetaManager.MetaView.GetSubView<PopupDialogSubView>();
					popupDialogSubView.ShowPopupDialog(null, "Play more to tell story", "OK", null, false, null, CommonUtil.EmptyCallback, CommonUtil.EmptyCallback);
				}
				else
				{
					GardenLogicContext gardenLogicContext = context as GardenLogicContext;
					StoryBeatAISubControllerExt.StartStory(gardenLogicContext,
						gardenLogicContext.Ai.GetAISubController<StoryBeatAISubController>(),
						context.game.storyManager.nextStoryId,
						() =>
						{
							unit.SetUnitState(null);
							isCompleted = true;
						});
				}

				// The status goes back to -1 after either branch, so the attempt does not repeat
				// every frame and only a new status of zero retries it.
				state.status = -1;
				return;
			}

			// Wait for reaction response.

		}
	}
}
