/*
 * This ad-boost variant scales flower harvest speed. The base class applies, rescales and removes
 * the factor, which comes from the perk's HARVEST_SPD_MUL variable.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffWatchAdHarvestSpd : BuffWatchAdBoost
	{
		public const float BOOST_SEC = 180f;
		public const float AD_HARVEST_SPD_MUL = 1.75f;
		public const float GEM_HARVEST_SPD_MUL = 2f;
		public const string KEY_PERK_HARVEST_SPEED_MUL = "HARVEST_SPD_MUL";
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
		public override IdleStatsType GetStatToModify()
		{
			return IdleStatsType.FlowerHarvestSpd;
		}
		public override IdleNum GetStatMultiplier(GardenLogicContext context)
		{
			Perk perk = context.Game.metaPerksManager.GetPerk(this.perkTemplateId);
			// With no perk, the factor falls back to the ad rate of 1.75, not the gem rate of 2.
			if (perk == null)
			{
				return new IdleNum(AD_HARVEST_SPD_MUL);
			}
			// The float read from the perk is widened to double for IdleNum.
			return new IdleNum((double)perk.GetVar<float>("HARVEST_SPD_MUL", 0f));
		}
	}
}
