/*
 * Sends exiting units out of the cafe. On each tick, a unit with no actions is given a move from
 * its current world position to one of two entrance points, followed by an exit action. Its id is
 * dropped once its actions complete, or if the unit or its AI record no longer exists.
 */
namespace Miraren.TravellersCafe.AI
{
	using Miraren.TravellersCafe.Core;
	using Miraren.TravellersCafe.Model;
	using Miraren.TravellersCafe.View;
	using UnityEngine;

	public class AIDispatchExit : AIDispatchBase
	{
		private AIDispatchExit() : base(null) { }
		public AIDispatchExit(string dispatcherId) : base(dispatcherId) { }

		/// <summary>
		/// Never full, so exit always has room.
		/// </summary>
		public override bool IsMaxCapacity(GameLogicContext context)
		{
			return false;
		}

		public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
		{
			var game = context.game;
			var gameView = context.view;
			for (var i = 0; i < unitIds.Count; ++i)
			{
				var unitId = unitIds[i];
				//
				var unit = game.GetUnitByInstanceId(unitId);
				var aiUnit = context.ai.GetAIUnit(unitId);
				if (unit == null || aiUnit == null)
				{
					unitIds.RemoveAt(i);
					// Stepping the index back after RemoveAt keeps the next id from being skipped.
					i--;
					continue;
				}
				//
				//so that units just leave wherever they are
				var room = game.GetRoomByUnit(unit);
				if (!aiUnit.IsHaveActions())
				{
					var exitId = "CafeEntrance_1";
					// Picks an entrance by a draw from 0 to 100%, so each is chosen about half the
					// time.
					if (game.Random.Range(Miraren.Numeric.SkyNum.Zero, SkyNumUtil.Percent(100)) <= SkyNumUtil.Percent(50))
					{
						exitId = "CafeEntrance_2";
					}
					var startPoint = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
					var exitPoint = gameView.GetRoomViewByPlacementId(exitId).GetPlacementPoint(exitId);

					aiUnit.AddAiAction(GenerateMoveActions(startPoint.RoomToWorldPosition(unit.pos), exitPoint.GetPositionInWorldSpace(), unit.GetMoveSpeed(), gameView, false));
					aiUnit.AddAiAction(new AIActionExit());
					//
				}
				else
				{
					//FIN
					if (aiUnit.IsActionsCompleted())
					{
						unitIds.RemoveAt(i);
						i--;
						continue;
					}
				}
			}
		}
	}
}
