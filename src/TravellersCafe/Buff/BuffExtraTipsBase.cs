/*
 * Pays extra tips when the buff's owning guest pays for an order. OnBuffPay asks IsTrigger, which
 * checks the payer, the item property, a 3-second per-payer window, a stored cooldown and a dice
 * roll. On success, OnBuffPay writes a cooldown timestamp when cdSec is positive, gets bonus
 * chests from the subclass through GetExtraDrops, and starts PayBonus to pay them extraDropTimes
 * times. Cooldown timestamps and the cumulative chance live in the cafe entrance decor slot's data
 * store, while isFirstTime and lastPaidAt stay in memory, where OnBuffUpdate maintains them.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
	public abstract class BuffExtraTipsBase : Buff
	{
		/// <summary>
		/// Number of bonus payouts PayBonus makes on each successful trigger, on top of the
		/// original payment.
		/// </summary>
		protected int extraDropTimes = 0;
		// chance 1 - 100
		private int chance = 0;
		private int cdSec = 0;
		/// <summary>
		/// When true, a failed normal roll falls back to a stored chance that grows by 0.4
		/// percentage points on each entry into that branch.
		/// </summary>
		private bool isDoCumulativeRoll = false;

		public BuffExtraTipsBase(int extraDropTimes, int chance, int cdSec, bool isDoCumulativeRoll)
		{
			this.extraDropTimes = extraDropTimes;
			this.chance = chance;
			this.cdSec = cdSec;
			this.isDoCumulativeRoll = isDoCumulativeRoll;
		}

		/// <summary>
		/// Time.time of the last payment, keyed by payer instance id; IsTrigger rejects a payer
		/// whose entry is under 3 seconds old, and OnBuffUpdate drops stale entries.
		/// </summary>
		protected Dictionary<long, float> lastPaidAt = new Dictionary<long, float>();
		/// <summary>
		/// Forces the next roll to succeed; OnBuffUpdate sets it while the owner's guest template
		/// is not yet unlocked.
		/// </summary>
		private bool isFirstTime = false;

		private bool IsTablePlacementId(string placementId)
		{
			if (string.IsNullOrEmpty(placementId))
			{
				return false;
			}

			return placementId.StartsWith("CafeTablePickup");
		}

		private Dictionary<string, string> unitTemplateIdToKey = new Dictionary<string, string>();

		/// <summary>
		/// Builds and caches a data store key from the concrete buff type and the payer's template
		/// id, so each subclass and each guest template keeps its own cooldown timestamp.
		/// </summary>
		private string GetCDKey(Unit unitOwner)
		{
			if (!unitTemplateIdToKey.ContainsKey(unitOwner.templateId))
			{
				// initialize cd key
				var key = GetType().Name + ".lastUsed." + unitOwner.templateId;
				unitTemplateIdToKey.Add(unitOwner.templateId, key);
			}

			return unitTemplateIdToKey[unitOwner.templateId];
		}

		protected abstract void GetExtraDrops(List<Item> originalItems, out List<LootData.Chest> bonusRewards, out string groupId);

		protected virtual bool IsTargetItemProperty(Item.ItemProperty prop)
		{
			return prop.HasFlag(Item.ItemProperty.RECIPE);
		}

		protected virtual bool IsTrigger(GameLogicContext context, long ownerInstanceId, Unit payer, string placementPointId, List<Item> items)
		{
			// except the guest that order
			if (payer.instanceId != ownerInstanceId)
			{
				return false;
			}

			if (items == null || items.Count <= 0 || !IsTargetItemProperty(LootUtil.GetItemProperty(items)))
			{
				// no items or not the target item property
				return false;
			}

			// Anti spam
			if (lastPaidAt.ContainsKey(payer.instanceId) && (Time.time - lastPaidAt[payer.instanceId]) < 3f)
			{
				// anti spam
				return false;
			}

			var settings = CoreGameSettings.GetSettings();
			var sanctuarySlot = context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId);
			var key = GetCDKey(payer);

			// hasn't reset since last time, using the same key isn't a problem for now (only one deadline)
			var cdUntil = sanctuarySlot.GetDataStoreValue(key, 0L);
			// Passes once cdSec seconds have elapsed since the stored timestamp; with cdSec 0 it
			// passes whenever the stored value is not in the future.
			if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - cdUntil < cdSec)
			{
				// nope
				return false;
			}

			int rdm = context.game.Random.Range(0, 100);
			if (isFirstTime)
			{
				// Zero never exceeds a non-negative chance, so this roll always succeeds.
				rdm = 0;
				isFirstTime = false;
			}
			
			if (rdm > chance)
			{
				// roll dice
				if (!isDoCumulativeRoll)
				{
					return false;
				}

				// The key is a fixed string, so every subclass and every payer share one
				// cumulative chance.
				var cumChance = sanctuarySlot.GetDataStoreValue("BuffExtraTipsBase.CumulativeChance", SkyNum.Zero);
				cumChance += 4 / 1000d;
				if (cumChance >= 1)
				{
					cumChance = 1;
				}

				// increment dice roll chance
				sanctuarySlot.SetDataStoreValue("BuffExtraTipsBase.CumulativeChance", cumChance);
				SkyDebug.Log($"[BuffExtraTipsBase].IsTrigger CUMULATIVE ROLL rng {rdm} vs {cumChance * 100}");
				// Example with chance 7: only rolls of 8 or more reach this branch, and on the
				// 19th consecutive entry cumChance is 0.076, 7.6 rounds to 8, and a roll of 8
				// succeeds.
				if (rdm > (cumChance * 100).RoundToInt())
				{
					// nope, with cumulative rolls we try again next time
					return false;
				}
				SkyDebug.LogWarning($"[BuffExtraTipsBase].IsTrigger CUMULATIVE ROLL SUCESS: rng {rdm} vs {cumChance * 100}");
			}

			// Runs after any success, normal or cumulative, so the accumulated chance restarts
			// from zero.
			if (isDoCumulativeRoll)
			{
				// reset cume chance once we success!
				sanctuarySlot.SetDataStoreValue("BuffExtraTipsBase.CumulativeChance", SkyNum.Zero);
			}

			return true;
		}

		public override void OnBuffPay(GameLogicContext context, long ownerInstanceId, Unit payer, string placementPointId, List<Item> items)
		{
			if (!IsTrigger(context, ownerInstanceId, payer, placementPointId, items))
			{
				return;
			}

			// Stores the current start of day rather than now, and IsTrigger measures the cooldown
			// from this value.
			if (cdSec > 0)
			{
				var settings = CoreGameSettings.GetSettings();
				var sanctuarySlot = context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId);
				var key = GetCDKey(payer);
				sanctuarySlot.SetDataStoreValue(key, ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds());
			}

			List<LootData.Chest> rewards; string groupId;
			// GetExtraDrops fills the chests and group id, and the coroutine then runs on the view
			// so the payouts are spread over time instead of paid at once.
			GetExtraDrops(items, out rewards, out groupId);

			// pay extra times
			context.view.StartCoroutine(PayBonus(context, payer, placementPointId, this.extraDropTimes, rewards, groupId));
		}

		private IEnumerator PayBonus(GameLogicContext context, Unit payer, string placementId, int times, List<LootData.Chest> chests, string grpId)
		{
			for (int i = 0; i < times; i++)
			{
				if (payer != null)
				{
					// Each payout first waits a random 0.15 to 0.25 seconds; a null payer makes
					// the iteration skip both the wait and the payment.
					yield return new WaitForSeconds(context.game.Random.Range(0.15f, 0.25f));

					SkyDebug.Log($"[BuffExtraTipsBase] Tipping: {grpId} - {chests[0].specType}");
					// Every chest in the list is paid in each iteration, tagged STAGING.
					AIUtil.Pay(context, payer, placementId, chests.ToArray(), grpId, Item.ItemProperty.STAGING);
				}
			}
		}

		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
		{
			// Once set, isFirstTime stays true until IsTrigger consumes it, even if the guest is
			// unlocked in the meantime.
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			// is first time buff visits this location after install
			isFirstTime = isFirstTime || !context.game.IsGuestUnlocked(unit.templateId);

			// remove after delay
			long removeKey = -1;
			// Removes at most one entry older than 3 seconds per call, because removing inside the
			// foreach would break the enumeration; only a positive key is removed.
			foreach (var item in lastPaidAt)
			{
				if ((Time.time - item.Value) > 3)
				{
					// found, remove it
					removeKey = item.Key;
					break;
				}
			}
			if (removeKey > 0)
			{
				lastPaidAt.Remove(removeKey);
			}
		}
	}
}
