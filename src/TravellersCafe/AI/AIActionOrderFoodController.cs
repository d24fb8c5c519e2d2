/*
 * Drives a guest's food order. The first update sets an ordering state with the recipe. A click on
 * the unit marks that state done through OnViewEventUnitClicked. The next update finishes the
 * action, clears the state, adds 1 to the Deliver stat and runs the order-food buff hook.
 */
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionOrderFoodController : AIActionController
	{
		override public void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionOrderFood;

			if (unit.unitState is UnitStateOrderingFood && (unit.unitState as UnitStateOrderingFood).isDone)
			{
				myAction.status = AIActionStatus.Done;
				unit.SetUnitState(null);
				context.game.playerStatsManager.ModifyStats(PlayStats.Deliver, 1);
				SpecialUnitsBuffManager.OnBuffCafeOrderFood(context, unit, myAction.recipeId);

				return;
			}
			else if (unit.unitState == null || !(unit.unitState is UnitStateOrderingFood))
			{
				unit.SetUnitState(new UnitStateOrderingFood
				{
					recipeId = myAction.recipeId
				});

				return;
			}

			// Waiting time adds up only once the last basic tutorial is complete. Before that, the
			// wait stays at its current value.
			if (context.game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
			{
				myAction.waitingForOrderSec += deltaTime;
			}
		}

		public override void OnViewEventUnitClicked(AIAction action, ViewEventUnitClickedData eventData)
		{
			// Clicks on units not in an ordering state are ignored.
			if (eventData.unit.unitState is UnitStateOrderingFood)
			{
				(eventData.unit.unitState as UnitStateOrderingFood).isDone = true;
			}
		}
	}
}
