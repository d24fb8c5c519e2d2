/*
 * Puts a fairy to sleep by setting a sleep state and starting a fade toward 0 over 0.6 to 0.66
 * seconds. Later updates wait for the fade to end before finishing.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionFairySleepController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var unitView = context.view.GetUnitView(unit.GetInstanceId());

			// Because the new state is UnitStateFairySleep, this branch runs only on the first
			// update.
			if (unit.unitState == null || !(unit.unitState is UnitStateFairySleep))
			{
				unit.SetUnitState(new UnitStateFairySleep());
				unitView.Fade(0f, context.game.Random.Range(0.6f, 0.66f));

				return;
			}

			if (!unitView.IsFadeDone())
			{
				return;
			}

			action.status = AIActionStatus.Done;
		}
	}
}
