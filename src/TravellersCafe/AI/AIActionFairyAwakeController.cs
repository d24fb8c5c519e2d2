/*
 * Wakes a fairy: if the unit has any state, it clears it and starts a fade toward 1 over 0.6 to
 * 0.66 seconds. Later updates wait for the fade to end before finishing.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionFairyAwakeController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var unitView = context.view.GetUnitView(unit.GetInstanceId());

			// Clearing the state makes this branch run only once.
			if (unit.unitState != null)
			{
				unit.SetUnitState(null);
				unitView.Fade(1f, context.game.Random.Range(0.6f, 0.66f));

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
