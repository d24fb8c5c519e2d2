/*
 * Applies a time-limited multiplier to an idle stat, tied to a meta perk whose
 * "unlockTillIdleTimer" variable holds the remaining time. Activation applies the factor and
 * remembers it. The 10 FPS update ends the buff once time runs out, or swaps in a changed factor.
 * Deactivation divides the remembered factor back out and, if time is up, resets the perk timer to
 * empty while keeping the perk Active. Subclasses pick the stat and the factor source.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffWatchAdBoost : Buff
	{
		public const float BASE_WATCH_AD_SEC = 300f;
		/// <summary>
		/// This is the factor currently in the stat; deactivation and rescaling divide by exactly
		/// this value, so it must always equal what was multiplied in.
		/// </summary>
		private IdleNum mul;
		protected string perkTemplateId;
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
		public virtual IdleStatsType GetStatToModify()
		{
			return IdleStatsType.FoodPerSec;
		}
		public virtual IdleNum GetStatMultiplier(GardenLogicContext context)
		{
			return context.Game.GetHeartLvlPerkValue(SpecType.GameChosenReward001);
		}
		public override void OnBuffActivate(LogicContext context)
		{
			GardenLogicContext gardenLogicContext = (GardenLogicContext)context;
			// The perk id from buff context "prop1" must be stored before GetStatMultiplier runs,
			// because subclasses look up the perk with it.
			this.perkTemplateId = this.GetBuffContextAsString("prop1");
			this.mul = this.GetStatMultiplier(gardenLogicContext);
			gardenLogicContext.Game.idleStatsManager.Multiply(this.GetStatToModify(), this.mul);
			Perk perk = gardenLogicContext.Game.metaPerksManager.GetPerk(this.perkTemplateId);
		}
		public override void OnBuffDeactivate(LogicContext context)
		{
			GardenLogicContext gardenLogicContext = (GardenLogicContext)context;
			gardenLogicContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.FoodPerSec);
			gardenLogicContext.Game.idleStatsManager.Multiply(this.GetStatToModify(), IdleNum.one / this.mul);
			Perk perk = gardenLogicContext.Game.metaPerksManager.GetPerk(this.perkTemplateId);
			IdleTimer varSafe = perk.GetVar<IdleTimer>("unlockTillIdleTimer", IdleTimer.CreateEmpty());
			// Remaining time is measured against total seconds played, and an unrecorded stat
			// counts as 0.
			float secLeftWithActiveSecPlayed = varSafe.GetSecLeftWithActiveSecPlayed(context.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalSecPlayed, 0.0));
			if (secLeftWithActiveSecPlayed <= 0f)
			{
				string templateId = this.GetBuffContextAsString("prop1");
				gardenLogicContext.Game.UpdateMetaPerk(templateId, PerkStatus.Active, -1, new KeyValueGeneric[]
				{
					KeyValueGeneric.Create("unlockTillIdleTimer", IdleTimer.CreateEmpty())
				});
			}
		}
		protected override void OnBuffUpdate10FPSInternal(LogicContext context, float deltaTime)
		{
			GardenLogicContext gardenLogicContext = (GardenLogicContext)context;
			Perk perk = gardenLogicContext.Game.metaPerksManager.GetPerk(this.perkTemplateId);
			IdleTimer varSafe = perk.GetVar<IdleTimer>("unlockTillIdleTimer", IdleTimer.CreateEmpty());
			float secLeftWithActiveSecPlayed = varSafe.GetSecLeftWithActiveSecPlayed(context.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalSecPlayed, 0.0));
			if (secLeftWithActiveSecPlayed <= 0f)
			{
				this.MarkToDelete();
				return;
			}
			IdleNum statMultiplier = this.GetStatMultiplier(gardenLogicContext);
			// The old factor is divided out before the new one is applied. With a base of 10, an
			// old factor of 2 and a new factor of 3, the stat goes 20, then 10, then 30.
			if (statMultiplier != this.mul)
			{
				gardenLogicContext.Game.idleStatsManager.Multiply(this.GetStatToModify(), IdleNum.one / this.mul);
				gardenLogicContext.Game.idleStatsManager.Multiply(this.GetStatToModify(), statMultiplier);
				this.mul = statMultiplier;
			}
		}
		public static float GetMaxTotalAdBoostSec(GardenGame game)
		{
			// Multiplies 300 by the perk value and by 12; a perk value of 1 gives 3600 seconds.
			return BASE_WATCH_AD_SEC * (float)(double)game.GetHeartLvlPerkValue(SpecType.GameChosenReward002) * 12f;
		}
	}
}
