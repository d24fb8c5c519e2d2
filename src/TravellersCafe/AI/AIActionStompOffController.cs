/*
 * Makes a guest storm off in one update. It forces the unit's next AI task to TASK_EXIT, sets an
 * angry state with the recipe and current server time in Unix seconds, marks the action done, logs
 * a warning and adds 1 to the StompOff stat.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionStompOffController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime,
			Model.Unit unit)
		{
			var myAction = action as AIActionStompOff;

			var unitAi = context.ai.GetAIUnit(unit.instanceId);
			unitAi.ForceNextTask("TASK_EXIT");

			unit.SetUnitState(new Model.UnitStateAngry(
				myAction.recipeId,
				ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()));

			myAction.status = AIActionStatus.Done;

			SkyDebug.LogWarning($"[AIActionStompOffController].OnUpdate {unit.templateId} has Stomped Off");

			context.game.ModifyPlayStats(Model.PlayStats.StompOff, 1);
        }
	}
}
