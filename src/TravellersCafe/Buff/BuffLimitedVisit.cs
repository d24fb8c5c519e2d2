/*
 * Tracks a rechargeable visit allowance for a special unit, along with a per-day visit count and a
 * last-visit time. All of it lives in the live event data store under keys built from the runtime
 * type, so each subclass keeps separate entries. Charges build up at one per cdSec seconds, to at
 * most maxCharges, and are counted lazily from a stored charge-start time whenever they are read.
 * A finished visit refreshes the charges and spends one, bumps the daily count and records the
 * time. It may also set a cooldown end, which the subclass picks from the charges left.
 */
using System;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using FixMath.NET;

using Miraren.TravellersCafe.Template;


using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
	public abstract class BuffLimitedVisit : BuffSpecialUnit
	{
		private int cdSec;
		private int maxCharges;

		protected string KEY_VISIT_CHARGES 			{ get { return GetType().Name + ".visitCharges"; } }

		protected string KEY_VISIT_CHARGE_START 	{ get { return GetType().Name + ".visitChargeStart"; } }

		protected string KEY_CD_UNTIL 				{ get { return GetType().Name + ".cdUntil"; } }
		protected string KEY_VISITS_TODAY_START		{ get { return $"{GetType()}.VisitsToday.StartUnix"; } }
		protected string KEY_VISITS_TODAY_COUNT		{ get { return $"{GetType()}.VisitsToday.Count"; } }
		protected string KEY_VISIT_LAST_AT			{ get { return $"{GetType()}.LastVisitAt"; } }

		public BuffLimitedVisit(int cdSec, int maxCharges) {
			this.cdSec = cdSec;
			this.maxCharges = maxCharges;
		}

		/// <summary>
		/// Does nothing when no charge is left after refreshing. A refresh at full charges moves
		/// the charge start to now, so spending from a full stock starts the recharge clock at this
		/// visit.
		/// </summary>
		protected void OnUnitVisitDone(CoreGame game) {
			var charges = RefreshAndGetVisitCharges(game);
			if(charges <= 0) {
				return;
			}
			charges--;
			SetVisitCharges(game, charges);
			IncTimesVisitedToday(game);
			SetLastVisitAt(game, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());

			// Only a positive value from the subclass writes a new cooldown end; zero or less
			// leaves any earlier value in place.
			var cdForChargeSec = GetCDSecByCharges(game.Random, charges);

			if(cdForChargeSec > 0) {
				var cdUntilMs = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + cdForChargeSec;
				SetCDUntil(game, cdUntilMs);
			}
		}
	
		public void RefreshTimesVisitedToday(CoreGame game) {
			var curDayStartInLA = game.liveEventManager.GetDataStoreValue<long>(KEY_VISITS_TODAY_START, 0);
			var startOfDayInLA = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
			// Resets only when the stored day start is before today's LA start. A
			// stored 0 always triggers a reset.
			if(startOfDayInLA <= curDayStartInLA) {
				return;
			}
			game.liveEventManager.SetDataStoreValue(KEY_VISITS_TODAY_COUNT, 0);
			game.liveEventManager.SetDataStoreValue(KEY_VISITS_TODAY_START, startOfDayInLA);
		}

		public int GetTimesVisitedToday(CoreGame game) {
			RefreshTimesVisitedToday(game);
			return game.liveEventManager.GetDataStoreValue<int>(KEY_VISITS_TODAY_COUNT, 0);
		}

		protected void IncTimesVisitedToday(CoreGame game) {
			// Reading through GetTimesVisitedToday resets a stale count first, so the first visit
			// of a new day stores 1.
			var curCnt = GetTimesVisitedToday(game);
			game.liveEventManager.SetDataStoreValue(KEY_VISITS_TODAY_COUNT, curCnt + 1);
		}

		protected void SetLastVisitAt(CoreGame game, long lastVisitAt) {
			game.liveEventManager.SetDataStoreValue(KEY_VISIT_LAST_AT, lastVisitAt);
		}

		protected void RefreshVisitCharges(CoreGame game) {
			var startAt = GetVisitChargeStart(game);
			var prevCharges = GetVisitCharges(game);

			// Counts the whole recharge periods since the charge start; a stored start of 0 yields
			// a huge count, which the clamp caps at maxCharges.
			var chargedCount = (int)((ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - startAt) / cdSec);
			var curCharges = prevCharges + chargedCount;

			curCharges = Mathf.Clamp(curCharges, 0, maxCharges);
			SetVisitCharges(game, (short)curCharges);

			// Example with cdSec 3600, maxCharges 3, start 1000, 0 charges and now 8500: 7500 /
			// 3600 gives 2, so charges become 2. The start moves to 1000 + 2 * 3600 = 8200, which
			// keeps the 300 seconds already built up toward the next charge. At full charges the
			// start is set to now instead.
			if(curCharges >= maxCharges) {
				SetVisitChargeStart(game, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
			} else if(curCharges != prevCharges) {
				var chargeDiff = (curCharges - prevCharges);
				var newStartAt = startAt + (chargeDiff * cdSec);
				SetVisitChargeStart(game, newStartAt);
			}
		}

		protected long GetVisitChargeStart(CoreGame game) {
			return game.liveEventManager.GetDataStoreValue<long>(KEY_VISIT_CHARGE_START, 0);
		}

		/// <summary>
		/// When charges are full, the refresh has just set the start to now, so this returns now
		/// plus cdSec.
		/// </summary>
		public long GetNextChargeAt(CoreGame game) {
			RefreshVisitCharges(game);
			return GetVisitChargeStart(game) + cdSec;
		}

		protected void SetVisitChargeStart(CoreGame game, long startAt) {
			game.liveEventManager.SetDataStoreValue(KEY_VISIT_CHARGE_START, startAt);
		}

		protected short GetVisitCharges(CoreGame game) {
			return game.liveEventManager.GetDataStoreValue<short>(KEY_VISIT_CHARGES, 0);
		}

		protected void SetVisitCharges(CoreGame game, short charges) {
			game.liveEventManager.SetDataStoreValue(KEY_VISIT_CHARGES, charges);
		}

		public short RefreshAndGetVisitCharges(CoreGame game) {
			RefreshVisitCharges(game);
			return GetVisitCharges(game);
		}

		public long GetCDUntil(CoreGame game) {
			return game.liveEventManager.GetDataStoreValue<long>(KEY_CD_UNTIL, 0);
		}

		private void SetCDUntil(CoreGame game, long unixAt) {
			game.liveEventManager.SetDataStoreValue(KEY_CD_UNTIL, unixAt);
		}

		protected abstract int GetCDSecByCharges(RandomUtil.Generator random, short numCharges);
	}
}
