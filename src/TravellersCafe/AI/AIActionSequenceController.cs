/*
 * Runs child actions in order, updating only the first unfinished one each tick. A child that
 * finishes now lets the next start on the following update. An empty list finishes at once.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionSequenceController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
			var myAction = action as AIActionSequence;

			for (int i = 0; i < myAction.actions.Count; ++i)
			{
				if (myAction.actions[i].status != AIActionStatus.Done)
				{
					var actionController = AIActionController.GetAIActionController(myAction.actions[i]);
					actionController.OnUpdate(context, myAction.actions[i], deltaTime, unit);
					return;
				}
			}

			myAction.status = AIActionStatus.Done;
		}

	}
}
