/*
 * Waiter staff buff that completes guests' food orders on its own. Per-staff progress is stored in
 * the staff's data values: guests left in the current batch, a countdown to the next auto-order,
 * and the cooldown end as Unix seconds. Each update first restarts the batch if the cooldown has
 * passed, then, while guests remain, counts down and completes one eligible guest's order per
 * interval. Serving the last guest of a batch starts a rest cooldown. Batch size and rest time
 * come from per-level tables scaled by staff bonuses.
 */
using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff {
	public class BuffWaiter : BuffStaffWithRest {
		public BuffWaiter() {
			des = I2.Loc.ScriptLocalization.Staff_Waiter.BuffDes;
			desKeyToNames = InitAbilityDesKeyNames("_X1", "numGuests", 
				"_Y1", "restSec");
		}
		
		/// <summary>
		/// Guests served per batch, looked up by staff level through GetStatsByLvl.
		/// </summary>
		public int[] numGuests = { 6, 6, 6, 6, 7, 7, 7, 7, 8, 8, 8, 8, 9, 9, 9, 9, 10, 10, 10, 10, 11 };
		public int[] restSec = InitSkillStats(300, -5);
		
		// order food autonomously every X seconds
		private float autoOrderInterval = 5;
		
		/// <summary>
		/// Starts a new batch: it refills the guests left, schedules the first auto-order one
		/// interval later, and sets the cooldown to twice the rest time. With 300 s of rest and no
		/// bonus, the cooldown ends 600 s from now, and the batch then refills even if guests
		/// remain.
		/// </summary>
		public override void DoneResting(
			GameLogicContext context,
			long ownerInstanceId
			) {
			var unit = context.game.GetUnitByInstanceId(ownerInstanceId);
			var staff = context.game.staffManager.Get(unit.templateId);
			SetGuestsLeft(staff, GetNumOrdersToServe(context.game, staff.lvl));
			SetNextAutoOrder(staff, autoOrderInterval);
			var restSec = GetRestSec(context.game, staff.lvl) * 2; // seconds are doubled for manual orders
			var endAt = ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec);
			SetAutoOrderCD(staff, endAt);
		}
		
		public override void OnBuffUnlockSkin(GameLogicContext context, long unitInstanceId, string skinId
		) {
			var skin = Miraren.TravellersCafe.Template.SkinData.GetSkinDataById(skinId);
			if (skin == null)
				return;
			// Only an Epic skin for the waiter staff triggers the buff, and it starts a new batch
			// at once.
			if (skin.staffTemplateId != "WaiterStaffUnitData")
				return;
			if (skin.rarity != Miraren.TravellersCafe.Template.SkinData.Rarity.Epic)
				return;
			
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			var staff = context.game.staffManager.Get(unit.templateId);
			DoneResting(context, unitInstanceId);
		}
		
		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime) {
			var unit   = context.game.GetUnitByInstanceId(unitInstanceId);
			var staff  = context.game.staffManager.Get(unit.templateId);
			// The cooldown check runs first, so a refilled batch can be served in the same update.
			AutoOrderCheckCD(context, staff, deltaTime);
			if (GetGuestsLeft(context.game, staff) > 0) {
				AutoOrderUpdate(context, staff, deltaTime);
			}
		}
		
		private float GetRestSec(Miraren.TravellersCafe.Core.CoreGame game, int ownerLvl) {
			var baseVal   = GetStatsByLvl(restSec, ownerLvl);
			// The bonus is added to one, so a bonus of 0.2 stretches a 300 s rest to 360 s.
			var buffVal   = game.CountStaffBonus("WaiterStaffUnitData", SpecType.WaiterStaffUnitData_VariableRestSecBonus) + SkyNum.One;
			return (float)(baseVal * buffVal);
		}
		private int GetNumOrdersToServe(Miraren.TravellersCafe.Core.CoreGame game, int ownerLvl) {
			var baseVal   = GetStatsByLvl(numGuests, ownerLvl);
			var buffVal   = game.CountStaffBonus("WaiterStaffUnitData", SpecType.WaiterStaffUnitData_Mutiplier) + SkyNum.One;
			// The scaled count is converted to an int. For example, 6 guests with a bonus of 0.5
			// gives 9.
			return (buffVal * baseVal).RoundToInt();
		}
		
		private Unit GetEligibleUnitForOrder(
			GameLogicContext context,
			Staff staffOwner
			) {
			var game = context.game;
			var ai   = context.ai;
			// Only guests in the cafe room are considered.
			var cafeUnits = game.GetRoomByTemplateId(Miraren.TravellersCafe.Template.CoreGameSettings.GetSettings().cafeRoomId).GetAllUnits();
			var candidates = new List<Unit>();
			foreach (var unit in cafeUnits) {
				if (!(unit.unitState is UnitStateOrderingFood))
					continue;
				var aiUnit   = ai.GetAIUnit(unit.instanceId);
				var aiIndex  = aiUnit.GetAIActionIndexByType<AIActionOrderFood>(); 
				if (aiIndex < 0) 
					continue;
				var aiAction = aiUnit.GetAIActionByIndex(aiIndex) as AIActionOrderFood;
				if (aiAction.status == AIActionStatus.Ended) // shouldn't happen but...
					continue;
				// Skips guests whose order action was created less than 5 seconds ago, comparing
				// Unix seconds.
				if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - aiAction.createdAt < 5)
					continue; // if guest has just arrived
				candidates.Add(unit);
			}
			if (candidates.Count == 0)
				return null;
			// Picks one candidate using the game's own random source.
			return candidates[game.Random.Range(0, candidates.Count)];
		}
		
		private void AutoOrderUpdate(
			GameLogicContext context,
			Staff staffOwner,
			float deltaTime
			) {
			// The countdown is stored as seconds remaining and is reduced by deltaTime on each
			// update.
			var nextAt = GetNextAutoOrder(staffOwner);
			nextAt -= deltaTime;
			if (nextAt <= 0) {
				var unit = GetEligibleUnitForOrder(context, staffOwner);
				// If no guest qualifies, nextAt stays at or below zero, so the buff tries again on
				// every later update.
				if (unit != null) {
					((UnitStateOrderingFood)unit.unitState).isDone = true;
					var guestsLeft = GetGuestsLeft(context.game, staffOwner) - 1;
					SetGuestsLeft(staffOwner, guestsLeft);
					nextAt = autoOrderInterval;
					// After the last guest of the batch, the plain rest time is used, which is
					// half of the cooldown set by DoneResting.
					if (guestsLeft <= 0) {
						var restSec = GetRestSec(context.game, staffOwner.lvl);
						var endAt = ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec);
						SetAutoOrderCD(staffOwner, endAt);
					}
				}
			}
			SetNextAutoOrder(staffOwner, nextAt);
		}
		
		private void AutoOrderCheckCD(
			GameLogicContext context,
			Staff staffOwner,
			float deltaTime
			) {
			// Returns while the cooldown end is at or after the current time. A staff with no
			// stored value reads Unix 0, so its first update starts a batch.
			if (GetAutoOrderCD(staffOwner) >= ServerTimeSubManager.serverTimeUtc)
				return;
			// The staff's staffId is used as a unit template id to find the waiter unit.
			var waiter = context.game.GetUnitByTemplateId(staffOwner.staffId);
			DoneResting(context, waiter.instanceId);
		}
		
		// unit extra data
		private int GetGuestsLeft(Miraren.TravellersCafe.Core.CoreGame game, Staff owner) {
			// With no stored value this returns a full batch for the staff's current level.
			return owner.GetDataValue("BuffWaiter.numGuestsLeft", defaultValue: GetNumOrdersToServe(game, owner.lvl));
		}
		
		private void SetGuestsLeft(Staff owner, int value) {
			owner.SetDataValue("BuffWaiter.numGuestsLeft", value);
		}
		
		private float GetNextAutoOrder(Staff owner) {
			return owner.GetDataValue("BuffWaiter.autoOrderNext", 0f);
		}
		
		private void SetNextAutoOrder(Staff owner, float value) {
			owner.SetDataValue("BuffWaiter.autoOrderNext", value);
		}
		
		private DateTimeOffset GetAutoOrderCD(Staff owner) {
			// The end time is stored as whole Unix seconds, so any fraction of a second is
			// dropped.
			var unix = owner.GetDataValue("BuffWaiter.autoOrderCDUnix", 0L);
			return DateTimeOffset.FromUnixTimeSeconds(unix);
		}
		
		private void SetAutoOrderCD(Staff owner, DateTimeOffset value) {
			owner.SetDataValue("BuffWaiter.autoOrderCDUnix", value.ToUnixTimeSeconds());
		}
	}
}
