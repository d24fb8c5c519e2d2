/*
 * Does nothing on update, so this controller never marks its action done.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class AIActionSpecialUnitController : AIActionController
	{
		public override void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
		{
		}
	}
}
