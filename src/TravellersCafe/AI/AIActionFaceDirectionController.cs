/*
 * Asks the unit's view to stop at a placement point looked up by id, passing isOpposite through
 * unchanged, then finishes in the same update.
 */
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionFaceDirectionController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionFaceDirection;

			var placement = context.view.GetPlacementPointById(myAction.placementId);

			var unitView = context.view.GetUnitView(unit.GetInstanceId());
			unitView.HandleStopAtPlacement(context.view, placement, myAction.isOpposite);

			myAction.status = AIActionStatus.Done;
		}

	}
}
