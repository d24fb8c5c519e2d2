/*
 * Flour variant of the extra-tips buff with cumulative rolls: each bonus payout is one flour chest
 * of flourCount, grouped with the original order's items. The tooltip shows the chance as a
 * percent, the flour amount and the payout count.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using I2.Loc;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
	public abstract class BuffFlourTipsBase : BuffExtraTipsBase
	{
		/// <summary>
		/// The same for every tier, so only the payout count and the chance vary.
		/// </summary>
		private int flourCount = 25;

		public BuffFlourTipsBase(int extraDropTimes, int chance, int cdSec) : base(extraDropTimes, chance, cdSec, isDoCumulativeRoll: true)
		{
			des = new StringParamLoc(ScriptLocalization.BuffDes.BuffFlourTipsBase);
			desKeyToNames = InitAbilityDesKeyNames("_X1", "chance", DynamicTooltip.ValueMode.Percent, "_Y1", "flourCount", "_Z1", "extraDropTimes");
		}

		protected override void GetExtraDrops(List<Item> originalItems, out List<LootData.Chest> bonusRewards, out string groupId)
		{
			groupId = LootUtil.GetGroupId(originalItems);
			bonusRewards = new List<LootData.Chest>()
			{
				LootData.Chest.ChestIngredientFlour(flourCount)
			};
		}
	}

	// Implementation 

	/// <summary>
	/// Flour Tip Buff Tier 1
	/// </summary>
	public class BuffFlourTipsTier01 : BuffFlourTipsBase
	{
		/// <summary>
		/// Tier arguments are extra payouts, chance and cooldown seconds; with a cooldown of 0,
		/// OnBuffPay never writes a cooldown timestamp.
		/// </summary>
		public BuffFlourTipsTier01() : base(4, 8, 0) { }
	}

	/// <summary>
	/// Flour Tip Buff Tier 2
	/// </summary>
	public class BuffFlourTipsTier02 : BuffFlourTipsBase
	{
		public BuffFlourTipsTier02() : base(6, 8, 0) { }
	}

	/// <summary>
	/// Flour Tip Buff Tier 3
	/// </summary>
	public class BuffFlourTipsTier03 : BuffFlourTipsBase
	{
		public BuffFlourTipsTier03() : base(8, 9, 0) { }
	}

	/// <summary>
	/// Flour Tip Buff Tier 4
	/// </summary>
	public class BuffFlourTipsTier04 : BuffFlourTipsBase
	{
		public BuffFlourTipsTier04() : base(10, 9, 0) { }
	}

	/// <summary>
	/// Flour Tip Buff Tier 5
	/// </summary>
	public class BuffFlourTipsTier05 : BuffFlourTipsBase
	{
		/// <summary>
		/// Top tier: 12 payouts of 25 flour, 300 in total, at chance 10.
		/// </summary>
		public BuffFlourTipsTier05() : base(12, 10, 0) { }
	}
}
