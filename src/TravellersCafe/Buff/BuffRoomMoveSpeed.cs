/*
 * While the buff owner shares a room with other guests, each of them gets moveSpeedAdditiveMul
 * percent added to its movespeed multiplier. The enter and exit handlers mirror each other. When
 * the owner moves, every other guest in that room is adjusted; when another guest enters or leaves
 * the owner's room, only that guest is. Non-guest units are ignored.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using I2.Loc;

namespace Miraren.TravellersCafe.Buff
{
	public class BuffRoomMoveSpeed : Buff
	{
		/// <summary>
		/// Added as a percent, so 40 adds 0.4; two owners in one room add 0.8 to each other guest.
		/// </summary>
		private int moveSpeedAdditiveMul = 40;

		public BuffRoomMoveSpeed() : base()
		{
			des = new StringParamLoc(ScriptLocalization.BuffDes.BuffRoomMoveSpeed);
			desKeyToNames = InitAbilityDesKeyNames("_X1", "moveSpeedAdditiveMul", DynamicTooltip.ValueMode.Percent);
		}

		public override void OnBuffUnitExitRoom(GameLogicContext context, long unitInstanceId, string roomId, Unit exitUnit)
		{
			var tmpl = UnitData.GetUnitById(exitUnit.templateId);
			if (!(tmpl is GuestUnitData))
			{
				return;
			}

			if (exitUnit.instanceId == unitInstanceId)
			{
				// me
				foreach (var unit in context.game.GetRoomByTemplateId(roomId).GetAllUnits())
				{
					var unitTmpl = UnitData.GetUnitById(unit.templateId);
					// The owner is skipped, so it never boosts itself; the removal relies on the
					// matching enter call having added the same amount.
					if (unitTmpl is GuestUnitData && unit.instanceId != unitInstanceId)
					{
						// other guests, reset
						unit.movespeed.mul -= Fix64Util.Percent(moveSpeedAdditiveMul);
					}
				}
			}
			else if (context.game.GetRoomByUnitInstanceId(unitInstanceId)?.templateId == roomId)
			{
				// other guests exiting from room that im in, reset
				exitUnit.movespeed.mul -= Fix64Util.Percent(moveSpeedAdditiveMul);
			}
		}

		public override void OnBuffUnitEnterRoom(GameLogicContext context, long unitInstanceId, string roomId, Unit enteredUnit)
		{
			var tmpl = UnitData.GetUnitById(enteredUnit.templateId);
			if (!(tmpl is GuestUnitData))
			{
				return;
			}

			if (enteredUnit.instanceId == unitInstanceId)
			{
				// me
				foreach (var unit in context.game.GetRoomByTemplateId(roomId).GetAllUnits())
				{
					var unitTmpl = UnitData.GetUnitById(unit.templateId);
					if (unitTmpl is GuestUnitData && unit.instanceId != unitInstanceId)
					{
						// other guests
						unit.movespeed.mul += Fix64Util.Percent(moveSpeedAdditiveMul);
					}
				}
			}
			else if (context.game.GetRoomByUnitInstanceId(unitInstanceId)?.templateId == roomId)
			{
				// other guests entering room that im in
				enteredUnit.movespeed.mul += Fix64Util.Percent(moveSpeedAdditiveMul);
			}
		}
	}
}
