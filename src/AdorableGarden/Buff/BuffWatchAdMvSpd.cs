/*
 * This ad-boost variant scales flower movement speed. The base class applies, rescales and removes
 * the factor, which comes from the perk's BOOST_MV_SPEED_MUL variable.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffWatchAdMvSpd : BuffWatchAdBoost
	{
		public const float AD_BOOST_SEC = 180f;
		public const string KEY_PERK_MV_SPEED_MUL = "BOOST_MV_SPEED_MUL";
		public const float MV_SPEED_AD_MUL = 1.75f;
		public const float MV_SPEED_GEM_MUL = 2f;
		private IdleNum mul;
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
		public override IdleStatsType GetStatToModify()
		{
			return IdleStatsType.FlowerMvSpd;
		}
		public override IdleNum GetStatMultiplier(GardenLogicContext context)
		{
			Perk perk = context.Game.metaPerksManager.GetPerk(this.perkTemplateId);
			// With no perk, the factor falls back to the ad rate of 1.75 rather than the gem rate
			// of 2.
			if (perk == null)
			{
				return new IdleNum(MV_SPEED_AD_MUL);
			}
			return new IdleNum((double)perk.GetVar<float>("BOOST_MV_SPEED_MUL", 0f));
		}
	}
}
