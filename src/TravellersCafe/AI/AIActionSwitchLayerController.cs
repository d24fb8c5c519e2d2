/*
 * Sets the sorting layer and order of the unit's sprite renderer.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionSwitchLayerController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionSwitchLayer;

			var unitView = context.view.GetUnitView(unit.GetInstanceId());

			// If the view, sprite or renderer is missing, the change is skipped but the action
			// still finishes.
			if (unitView?.UnitSprite?.spriteRenderer != null)
			{
				unitView.UnitSprite.spriteRenderer.sortingLayerName = myAction.sortingLayerName;
				unitView.UnitSprite.spriteRenderer.sortingOrder = myAction.sortingOrder;
			}

			myAction.status = AIActionStatus.Done;
		}

	}
}
