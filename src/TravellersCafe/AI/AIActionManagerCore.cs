/*
 * Routes each AI action callback to the controller found for that action:
 * AIActionController.GetAIActionController looks it up from the action, and the update tick and
 * both view events are passed to it unchanged, so this manager keeps no per-action state.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionManagerCore : AIActionManager
	{
		public AIActionManagerCore() : base()
		{
		}

		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Unit unit)
		{
			// The controller is looked up on every call from the action itself, so actions of
			// different types share this one manager.
			AIActionController aiActionController = AIActionController.GetAIActionController(action);
			if (aiActionController == null)
			{
				SkyDebug.LogError("[AIActionManagerCore].OnUpdate No Controller Found For: " + action.GetType());
			}

			aiActionController.OnUpdate(context, action, deltaTime, unit);
		}

		public override void OnViewEventFoodRequestCompleted(AIAction action, ViewEventFoodRequestCompletedData eventData)
		{
			AIActionController.GetAIActionController(action).OnViewEventFoodRequestCompleted(action, eventData);
		}

		public override void OnViewEventUnitClicked(AIAction action, ViewEventUnitClickedData eventData)
		{
			AIActionController.GetAIActionController(action).OnViewEventUnitClicked(action, eventData);
		}
	}
}
