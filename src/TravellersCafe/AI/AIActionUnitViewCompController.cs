/*
 * Has the unit's view create, or reuse, a view component of the given type, then finishes in one
 * update.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionUnitViewCompController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionUnitViewComp;

			var unitView = context.view.GetUnitView(unit.GetInstanceId());

			unitView.CreateOrGetUnitViewComp(context.game, context.view, myAction.compType);
			myAction.status = AIActionStatus.Done;
		}
	}
}
