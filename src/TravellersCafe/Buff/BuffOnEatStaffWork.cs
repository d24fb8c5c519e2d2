/*
 * When the buff owner orders food and the stored cooldown has passed, restarts a cdMin-minute
 * cooldown and ends the rest of every staff unit whose buff is a BuffStaffWithRest. The deadline
 * is kept under one fixed key in the cafe entrance decor slot's data store. GetCDUntil pulls back
 * a deadline that lies too far in the future.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using I2.Loc;

namespace Miraren.TravellersCafe.Buff
{
	public class BuffOnEatStaffWork : Buff
	{
		private const string KEY_CD_UNTIL = "BuffOnEatStaffWork.cdUntil";
		private int cdMin = 10;

		public BuffOnEatStaffWork()
		{
			des = new StringParamLoc(ScriptLocalization.BuffDes.BuffOnEatStaffWork);
			desKeyToNames = InitAbilityDesKeyNames("_X1", "cdMin");
		}

		public override void OnBuffCafeFoodOrder(GameLogicContext context, long unitInstanceId, Unit orderingUnit, string cafeRecipeId)
		{
			if (orderingUnit.instanceId != unitInstanceId)
			{
				// not me ordering
				return;
			}

			// can be triggered once per 10 minutes
			var cdUntil = GetCDUntil(context.game);
			var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
			if (cdUntil > now)
			{
				return;
			}

			// start 10m cd again since success
			SetCDUntil(context.game, now + 60 * cdMin);

			// reset all offline staffs
			foreach (var unit in context.game.GetAllUnitsWithBuff())
			{
				// Only units whose template exists, has a buff id and is staff data count; their
				// buff object from BuffLibrary is told that the instance is done resting.
				var tmpl = UnitData.GetUnitById(unit.templateId);
				if (tmpl == null)
				{
					continue;
				}
				if (string.IsNullOrEmpty(tmpl.buffId))
				{
					continue;
				}
				if (!(tmpl is StaffUnitData))
				{
					// not staff
					continue;
				}
				var buff = BuffLibrary.GetBuffById(tmpl.buffId);
				if (buff is BuffStaffWithRest)
				{
					(buff as BuffStaffWithRest).DoneResting(context, unit.instanceId);
				}
			}
		}

		private long GetCDUntil(CoreGame game)
		{
			var knownValidDate = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue(KEY_CD_UNTIL, 0L);
			// With cdMin 10 the limit is 2400 seconds, so a stored deadline one hour ahead exceeds
			// it and is reset to now plus 1200 seconds, which is also persisted.
			if (knownValidDate - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() > cdMin * 60 * 4)
			{
				// someone has changed the server time to fast forward
				var resetTime = ServerTimeSubManager.serverTimeUtc.AddSeconds(cdMin * 60 * 2);
				SetCDUntil(game, resetTime.ToUnixTimeSeconds());
				return resetTime.ToUnixTimeSeconds();
			}

			return knownValidDate;
		}

		void SetCDUntil(CoreGame game, long unixAt)
		{
			game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue(KEY_CD_UNTIL, unixAt);
		}
	}
}
