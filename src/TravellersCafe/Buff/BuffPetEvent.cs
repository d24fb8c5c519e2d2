/*
 * Makes a pet unit scatter event token items in the player's current room while a matching live
 * event runs, a few times per day and with a cooldown between bursts. Each frame, OnBuffUpdate
 * runs a chain of gates. Only when all of them pass does it bump the daily count, stamp the drop
 * time and start a coroutine on the view that spawns a weighted random number of items. The drop
 * count, next reset time and last drop time sit in the live event data store under keys built from
 * the runtime type name. Subclasses only supply the event type, item id, reward chest and item
 * group id.
 */
using System.Collections;
using System.Collections.Generic;
using System;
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
	public abstract class BuffPetDropEventToken : Buff
	{
		protected const int RESET_HOURS = 24;
		/// <summary>
		/// Minimum seconds between two bursts, compared against the stored last drop time.
		/// </summary>
		public const int CD_SEC = 300;
		public const int MAX_DROP_PER_DAY = 3;
		public const int PER_DROP_VALUE = 100;

		// drop proba
		public const int MIN_DROP_COUNT = 6;
		public const int MAX_DROP_COUNT = 20;

		// drop area
		public int minDropAmount = 600;
		public int maxDropAmount = 2000;

		public int cdSec = CD_SEC;
		public int maxDropPerDay = MAX_DROP_PER_DAY;

		/// <summary>
		/// Pairs of item count and weight; GenerateDropTimes walks them in order, so the order
		/// decides which count each slice of the random range maps to.
		/// </summary>
		protected Tuple<int, Fix64>[] dropChance = new Tuple<int, Fix64>[] {
			Tuple.Create(MIN_DROP_COUNT, Fix64Util.Percent(10)),
			Tuple.Create(10, 	Fix64Util.Percent(40)),
			Tuple.Create(14, 	Fix64Util.Percent(40)),
			Tuple.Create(MAX_DROP_COUNT, Fix64Util.Percent(10)),
		};

		protected abstract string GetItemGroupId();
		protected abstract LiveEventType GetSupportedEventType();
		protected abstract string GetDroppedItemId();
		protected abstract LootData.Chest GetReward(int eventTokenCount);

		public BuffPetDropEventToken() { }

		/// <summary>
		/// State is written only after every gate passes, so a blocked frame uses up neither the
		/// daily quota nor the cooldown.
		/// </summary>
		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime) {
			if(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
				// Do not freakin drop items if in front of UIs.
				return;
			}
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			if(context.game.CurRoomId != unit.roomTemplateId) {
				// Do not gimme anything dude
				return;
			}

			var liveEvent = LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);
			// A missing event makes the null-conditional comparison unequal, so the method returns
			// before IsActive is called.
			if(liveEvent?.eventType != GetSupportedEventType() || !liveEvent.IsActive()) {
				return;
			}
			if(GetDropTimesToday(context) >= MAX_DROP_PER_DAY) {
				return;
			}

			var lastDroppedAt 	= GetLastDroppedAt(context);
			var curTimeUnix		= ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
			// A stored time of 0 means no earlier drop, so the cooldown check passes.
			if(curTimeUnix - lastDroppedAt < CD_SEC) {
				return;
			}

			var aiUnit = context.ai.GetAIUnit(unitInstanceId);
			var unitView = context.view.GetUnitView(unit.GetInstanceId());
			var isInvisible = unitView.GetAlpha() < 1f;
			if(isInvisible) {
				return;
			}

			// Counters are stored before the coroutine starts, so updates on later frames are
			// already blocked while items are still spawning.
			IncDropTimesToday(context);
			SetLastDroppedAt(context, curTimeUnix);
			int dropTimes = GenerateDropTimes(context.game.Random);
			context.view.StartCoroutine(SpawnDrops(context, unit, dropTimes));
		}

		/// <summary>
		/// The room and the unit's world position are taken once, before the first wait, so items
		/// keep spreading around where the pet stood when the burst began. Each item waits 0.15 to
		/// 0.25 seconds, then is placed within a max distance of 20 from that spot.
		/// </summary>
		IEnumerator SpawnDrops(GameLogicContext context, Unit payer, int times) {
			var room = context.game.GetRoomByUnit(payer);
			var roomView = context.view.GetRoomViewByRoomId(room.templateId);

			var unitPos = roomView.RoomToWorldPosition(payer.pos);

			for(int i = 0; i < times; i++) {
				yield return new WaitForSeconds(context.game.Random.Range(.15f, .25f));

				Vector2 spawnPos = SpecialDropSpawner.GetSpecialDropItemRoomPosByMaxDist(context, room.templateId, unitPos, 20f);
				room.CreateItem(ItemData.GetItemById(GetDroppedItemId()), payer, spawnPos, GetReward(PER_DROP_VALUE), GetItemGroupId());
			}
		}

		/// <summary>
		/// Draws a value from 0 to 1 and subtracts the weights in order until it reaches 0 or
		/// below. Example with a draw of 0.3: 0.3 - 0.1 = 0.2 stays positive, then 0.2 - 0.4 goes
		/// negative, so 10 items drop. The result stays 1 only if the draw outlasts all the
		/// weights.
		/// </summary>
		int GenerateDropTimes(RandomUtil.Generator generator) {
			Fix64 sumWeight = Fix64.Zero;
			foreach(var t in dropChance) {
				sumWeight += t.Item2;
			}
			var random = Fix64Util.Range(generator, Fix64.Zero, Fix64.One);
			var res = 1;
			for(int j = 0; j < dropChance.Length; ++j) {
				random -= dropChance[j].Item2;
				if (random <= Fix64.Zero) {
					res = dropChance[j].Item1;
					break;
				}
			}
			return res;
		}

		/// <returns>Last Dropped Value Unix sec</returns>
		protected long GetLastDroppedAt(GameLogicContext context) {
			return context.game.liveEventManager.GetDataStoreValue<long>(GetType().Name + "-LastDroppedAt", 0);
		}

		protected void SetLastDroppedAt(GameLogicContext context, long lastDroppedAt) {
			context.game.liveEventManager.SetDataStoreValue(GetType().Name + "-LastDroppedAt", lastDroppedAt);
		}

		/// <returns>Drops executed today</returns>
		protected int GetDropTimesToday(GameLogicContext context) {
			var settings = CoreGameSettings.GetSettings();
			var val = context.game.liveEventManager.GetDataStoreValue<int>(GetType().Name + "-DropTimes", 0);

			if(context.game.liveEventManager.GetDataStoreValue<long>(GetType().Name + "-NextResetAt", 0) < ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()) {
				// last reset was yesterday or even earlier
				return 0;
			}
			return val;
		}

		void IncDropTimesToday(GameLogicContext context) {
			var settings = CoreGameSettings.GetSettings();
			var key = GetType().Name + "-DropTimes";
			var resetAtKey = GetType().Name + "-NextResetAt";
			var val = context.game.liveEventManager.GetDataStoreValue<int>(key, 0);
			// On the first drop after the reset time, the count restarts at 1. The next reset is
			// found by stepping 24 hours from the start of the LA day until it passes the current
			// time. Example: 10 hours into the LA day, one step gives the next LA day start.
			if(context.game.liveEventManager.GetDataStoreValue<long>(resetAtKey, 0) < ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()) {
				// reset
				var resetAt = ServerTimeSubManager.startOfDayInLA;
				while(resetAt < ServerTimeSubManager.serverTimeUtc) {
					resetAt = resetAt.AddHours(RESET_HOURS);
				}
				context.game.liveEventManager.SetDataStoreValue(key, 1);
				context.game.liveEventManager.SetDataStoreValue(resetAtKey, resetAt.ToUnixTimeSeconds());
			} else {
				context.game.liveEventManager.SetDataStoreValue(key, val + 1);
			}
		}
	}

	/// <summary>
	/// Each concrete pet ties the shared drop logic to one event type, item id and chest builder,
	/// and tags its items with a group id built from its own class name.
	/// </summary>
	public class BuffPetEasterCarrot : BuffPetDropEventToken
	{
		public const string ITEM_GROUP_ID = nameof(BuffPetEasterCarrot) + "-reward";
		
		protected override string GetItemGroupId() => ITEM_GROUP_ID;
		protected override string GetDroppedItemId() => "EventTokenEasterItemData";
		protected override LiveEventType GetSupportedEventType() => LiveEventType.Easter;
		protected override LootData.Chest GetReward(int eventTokenCount) => LootData.Chest.ChestEventTokenEaster(eventTokenCount);
	}

	public class BuffPetPrideCake : BuffPetDropEventToken
	{
		public const string ITEM_GROUP_ID = nameof(BuffPetPrideCake) + "-reward";
		
		protected override string GetItemGroupId() => ITEM_GROUP_ID;
		protected override string GetDroppedItemId() => "EventTokenPrideItemData";
		protected override LiveEventType GetSupportedEventType() => LiveEventType.Pride;
		protected override LootData.Chest GetReward(int eventTokenCount) => LootData.Chest.ChestEventTokenPride(eventTokenCount);
	}

	public class BuffPetSpookyGhost : BuffPetDropEventToken
	{
		public const string ITEM_GROUP_ID = nameof(BuffPetSpookyGhost) + "-reward";
		
		protected override string GetItemGroupId() => ITEM_GROUP_ID;
		protected override string GetDroppedItemId() => "EventTokenSpookyItemData";
		protected override LiveEventType GetSupportedEventType() => LiveEventType.Spooky;
		protected override LootData.Chest GetReward(int eventTokenCount) => LootData.Chest.ChestEventTokenSpooky(eventTokenCount);
	}

	public class BuffPetSummerAxolotl : BuffPetDropEventToken
	{
		public const string ITEM_GROUP_ID = nameof(BuffPetSummerAxolotl) + "-reward";
		
		protected override string GetItemGroupId() => ITEM_GROUP_ID;
		protected override string GetDroppedItemId() => "EventTokenSummerItemData";
		protected override LiveEventType GetSupportedEventType() => LiveEventType.Summer;
		protected override LootData.Chest GetReward(int eventTokenCount) => LootData.Chest.ChestEventTokenSummer(eventTokenCount);
	}

	public class BuffPetValentineCow : BuffPetDropEventToken
	{
		public const string ITEM_GROUP_ID = nameof(BuffPetValentineCow) + "-reward";
		
		protected override string GetItemGroupId() => ITEM_GROUP_ID;
		protected override string GetDroppedItemId() => "EventTokenValentineItemData";
		protected override LiveEventType GetSupportedEventType() => LiveEventType.Valentine;
		protected override LootData.Chest GetReward(int eventTokenCount) => LootData.Chest.ChestEventTokenValentine(eventTokenCount);
	}
}
