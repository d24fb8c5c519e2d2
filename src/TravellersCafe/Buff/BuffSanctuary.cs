/*
 * Computes a rising critical chance for a unit from a target rate and its current miss streak. The
 * streak is stored in staff data for staff units and on the cafe entrance decor slot for other
 * units. The getter and setter both pick the storage by whether the unit's template is
 * StaffUnitData, so a value written through one is read back through the other.
 */
using System.Linq;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using FixMath.NET;

using Miraren.TravellersCafe.Template;


using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
	public class BuffSanctuary : Buff
	{
		private static Vector3[] interpolateChances = new Vector3[] { // X: SAN value, Y: Cau rate, Z: Increment each miss
			new Vector3(5.5f, 	0.010f, 0.515f),
			new Vector3(8, 		0.500f, 1.050f),
			new Vector3(10, 	0.500f, 1.700f),
			new Vector3(15, 	5f, 	2.700f),
			new Vector3(20, 	9f, 	4.000f),
			new Vector3(25, 	15f, 	4.600f),
			new Vector3(30, 	18f, 	7.100f),
		};

		public BuffSanctuary() { }

		/// <summary>
		/// Accepts targets from 5.5 to 30 inclusive and throws outside that range. The first row
		/// with X at or above the target is chosen. For any later row, the start value and per-miss
		/// increment come from MathUtil.GetInterpolationValue over that row and the one before it.
		/// Example at target 5.5 with a streak of 3: row 0 is used directly, giving 0.010 + 3 *
		/// 0.515 = 1.555. The sum is capped at 100.
		/// </summary>
		protected float CalcCumulativeCritChance(float targetChance, int missStreak) {
			if(targetChance < interpolateChances[0].x) {
				throw new UnityException($"[BuffSanctuaryStaff].CalcCumulativeCritChance only supports at least: {interpolateChances[0].x}");
			} else if(targetChance > interpolateChances[interpolateChances.Length - 1].x) {
				throw new UnityException($"[BuffSanctuaryStaff].CalcCumulativeCritChance only supports at max: {interpolateChances[interpolateChances.Length - 1].x}");
			}

			int interIdx = 0;
			for(int i = 0; i < interpolateChances.Length; i++) {
				if(interpolateChances[i].x >= targetChance) {
					interIdx = i;
					break;
				}
			}

			var chnInitVal = interpolateChances[interIdx].y;
			var chnInc = interpolateChances[interIdx].z;
			if(interIdx > 0) {
				chnInitVal = MathUtil.GetInterpolationValue(new Vector2[] {
					new Vector2(interpolateChances[interIdx-1].x, interpolateChances[interIdx-1].y),
					new Vector2(interpolateChances[interIdx-0].x, interpolateChances[interIdx-0].y),
				}, targetChance);
				chnInc = MathUtil.GetInterpolationValue(new Vector2[] {
					new Vector2(interpolateChances[interIdx-1].x, interpolateChances[interIdx-1].z),
					new Vector2(interpolateChances[interIdx-0].x, interpolateChances[interIdx-0].z),
				}, targetChance);
			}
			return Mathf.Min(chnInitVal + missStreak * chnInc, 100f);
		}

		protected int GetMissStreak(GameLogicContext context, long unitInstanceId) {
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			var unitData = UnitData.GetUnitById(unit.templateId);
			int missStreak = 0;
			if(unitData is StaffUnitData) {
				var staff = context.game.staffManager.Get(unit.templateId);
				// A staff unit with no staff record reads as 0 here and is skipped by
				// SetMissStreak.
				if(staff == null) {
					return 0;
				}
				missStreak = staff.GetDataValue<int>("MISS_STREAK", 0);
			} else {
				// entrance
				var settings = CoreGameSettings.GetSettings();
				// Non-staff streaks live on the entrance slot keyed by template id, so units that
				// share a template share one counter.
				missStreak = context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId)
					.GetDataStoreValue($"{unit.templateId}_MISS_STREAK", 0);
			}
			return missStreak;
		}

		protected void SetMissStreak(GameLogicContext context, long unitInstanceId, int value) {
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			var unitData = UnitData.GetUnitById(unit.templateId);
			if(unitData is StaffUnitData) {
				var staff = context.game.staffManager.Get(unit.templateId);
				if(staff == null) {
					return;
				}
				staff.SetDataValue("MISS_STREAK", value);
			} else {
				// entrance
				var settings = CoreGameSettings.GetSettings();
				context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId)
					.SetDataStoreValue($"{unit.templateId}_MISS_STREAK", value);
			}
		}
	}
}
