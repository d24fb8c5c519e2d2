using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using I2.Loc;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
	/// <summary>
	/// Acorn tips repeat the guest's original payment extraDropTimes more times.
	/// </summary>
	public abstract class BuffAcornTipsBase : BuffExtraTipsBase
	{
		private int totalDropTimes = 0;

		public BuffAcornTipsBase(int extraDropTimes, int chance, int cdSec) : base(extraDropTimes, chance, cdSec, isDoCumulativeRoll: true)
		{
			// total drop times includes original drop
			totalDropTimes = extraDropTimes + 1;
			des = new StringParamLoc(ScriptLocalization.BuffDes.BuffAcornTipsBase);
			desKeyToNames = InitAbilityDesKeyNames("_X1", "chance", DynamicTooltip.ValueMode.Percent, "_Y1", "totalDropTimes");
		}

		protected override void GetExtraDrops(List<Item> originalItems, out List<LootData.Chest> bonusRewards, out string groupId)
		{
			groupId = LootUtil.GetGroupId(originalItems);
			bonusRewards = LootUtil.GetChestsFromItems(originalItems);
		}
	}

	// Implementation 

	/// <summary>
	/// Acorn Tip Buff Tier 1
	/// </summary>
	public class BuffAcornTipsTier01 : BuffAcornTipsBase
	{
		/// <summary>
		/// Arguments are extra drop times, percent chance, and cooldown seconds. A cooldown of 0
		/// skips the cooldown check and its write.
		/// </summary>
		public BuffAcornTipsTier01() : base(3, 7, 0) { }
	}

	/// <summary>
	/// Acorn Tip Buff Tier 2
	/// </summary>
	public class BuffAcornTipsTier02 : BuffAcornTipsBase
	{
		public BuffAcornTipsTier02() : base(3, 8, 0) { }
	}

	/// <summary>
	/// Acorn Tip Buff Tier 3
	/// </summary>
	public class BuffAcornTipsTier03 : BuffAcornTipsBase
	{
		public BuffAcornTipsTier03() : base(5, 8, 0) { }
	}

	/// <summary>
	/// Acorn Tip Buff Tier 4
	/// </summary>
	public class BuffAcornTipsTier04 : BuffAcornTipsBase
	{
		public BuffAcornTipsTier04() : base(5, 9, 0) { }
	}

	/// <summary>
	/// Acorn Tip Buff Tier 5
	/// </summary>
	public class BuffAcornTipsTier05 : BuffAcornTipsBase
	{
		public BuffAcornTipsTier05() : base(7, 9, 0) { }
	}

}
