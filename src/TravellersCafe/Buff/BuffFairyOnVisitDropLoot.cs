/*
 * Pays a pendant drop when a guest enters the sanctuary room. Each entry rolls against curChance,
 * which grows by incChance on a miss and returns to baseChance on a hit. A hit gets a chest from
 * GetDrop, skips it if six items already share its group, shrinks its count by the drops made in
 * the current reset window, pays it and raises that count. The count and its reset time are stored
 * per subclass in the entrance decor slot, while curChance lives only on the instance.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;

namespace Miraren.TravellersCafe.Buff
{
	public abstract class BuffFairyOnVisitDropLoot : Buff
	{
		protected const int RESET_HOURS = 12;
		private FixMath.NET.Fix64 baseChance;
		private FixMath.NET.Fix64 incChance;
		private FixMath.NET.Fix64 curChance;
		private int reducedDropThreshold;

		public BuffFairyOnVisitDropLoot(FixMath.NET.Fix64 baseChance, FixMath.NET.Fix64 incChance, int reducedDropThreshold)
			: base()
		{
			this.baseChance = baseChance;
			this.incChance = incChance;
			curChance = baseChance;
			this.reducedDropThreshold = reducedDropThreshold;
		}

		protected abstract LootData.Chest GetDrop(GameLogicContext context, long unitInstanceId);

		public override void OnBuffUnitEnterRoom(GameLogicContext context, long unitInstanceId, string roomId, Unit enteredUnit)
		{
			if (enteredUnit == null)
			{
				return;
			}

			if (roomId != CoreGameSettings.GetSettings().sanctuaryRoomId)
			{
				return;
			}

			var enteredTmpl = UnitData.GetUnitById(enteredUnit.templateId);
			if (!(enteredTmpl is GuestUnitData))
			{
				return;
			}

			// Example: baseChance 0.1 and incChance 0.05 give 0.1, 0.15, 0.2 and so on, until a
			// roll lands at or below curChance.
			if (Fix64Util.Range(context.game.Random, FixMath.NET.Fix64.Zero, FixMath.NET.Fix64.One) > curChance)
			{
				curChance += incChance;
				return;
			}
			curChance = baseChance;

			var drop = GetDrop(context, unitInstanceId);
			if (drop == null)
			{
				return;
			}
			var groupId = string.Format("FAIRY-{0}", drop.specType);
			if (context.game.itemsManager.GetItemsByGroupId(groupId).Count >= 6)
			{
				// last 6 fairy hints are stored in items manager, will not spam us
				return;
			}

			var timesToday = GetDropTimesToday(context);
			var thres = timesToday / reducedDropThreshold;
			// Halves the amount for each full reducedDropThreshold drops and floors it at 1/16;
			// the threshold must be nonzero. Example: threshold 3 and 7 drops give 2, factor 0.25,
			// so dropCount 10 becomes ceil(2.5) = 3.
			var pow = 1 / UnityEngine.Mathf.Pow(2f, thres);
			pow = UnityEngine.Mathf.Max(0.5f/8, pow);
			var amt = (int)(drop.dropCount * pow).CeilToLong();
			// Overwrites the count on the chest that GetDrop returned.
			drop.dropCount = amt;

			// pay here
			var unit = context.game.GetUnitByInstanceId(unitInstanceId);
			AIUtil.Pay(context, unit, "SancutaryFairyDrops", new[] { drop }, "FAIRY", Item.ItemProperty.PENDANT);

			IncDropTimesToday(context);
		}

		protected int GetDropTimesToday(GameLogicContext context)
		{
			var settings = CoreGameSettings.GetSettings();
			var dSlot = context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId);
			var dropTimeKey = GetType().Name + "-DropTimes";
			var nextResetAt = GetType().Name + "-NextResetAt";
			var dropTimesToday = dSlot.GetDataStoreValue(dropTimeKey, 0);
			var nextResetAtV = dSlot.GetDataStoreValue<long>(nextResetAt, 0L);
			// After the stored reset time, the count reads as zero, though the stored value stays
			// until the next increment.
			if (nextResetAtV < ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
			{
				return 0;
			}

			return dropTimesToday;
		}

		private void IncDropTimesToday(GameLogicContext context)
		{
			var settings = CoreGameSettings.GetSettings();
			var dSlot = context.game.GetDecorSlot(settings.cafeEntranceDecorSlotId);
			var dropTimeKey = GetType().Name + "-DropTimes";
			var nextResetAt = GetType().Name + "-NextResetAt";
			var dropTimesToday = dSlot.GetDataStoreValue(dropTimeKey, 0);
			var nextResetAtV = dSlot.GetDataStoreValue<long>(nextResetAt, 0L);
			if (nextResetAtV < ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
			{
				// Steps from the start of day in RESET_HOURS increments to the first boundary not
				// before now; a day starting at 00:00 with now at 14:00 gives 24:00.
				var nextReset = ServerTimeSubManager.startOfDayInLA;
				while (nextReset < ServerTimeSubManager.serverTimeUtc)
				{
					nextReset = nextReset.AddHours(RESET_HOURS);
				}

				dSlot.SetDataStoreValue(dropTimeKey, 1);
				dSlot.SetDataStoreValue(nextResetAt, nextReset.ToUnixTimeSeconds());
			}
			else
			{
				dSlot.SetDataStoreValue(dropTimeKey, dropTimesToday + 1);
			}
		}
	}
}
