/*
 * Raises food per second by pct percent while active, and deactivation multiplies by the
 * reciprocal; pct must stay the same in between for the undo to match.
 */
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.AI;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Buff
{
	public class BuffDailyStreak : Buff
	{
		public int pct;
		public override BuffAddProperty GetBuffAddProperty()
		{
			return BuffAddProperty.Replace;
		}
		public override void OnBuffActivate(LogicContext context)
		{
			((GardenLogicContext)context).Game.idleStatsManager.Multiply(IdleStatsType.FoodPerSec, this.GetMul());
		}
		public override void OnBuffDeactivate(LogicContext context)
		{
			((GardenLogicContext)context).Game.idleStatsManager.Multiply(IdleStatsType.FoodPerSec, IdleNum.one / this.GetMul());
		}
		private IdleNum GetMul()
		{
			// For example, pct 25 gives 1.25, which deactivation undoes with 1 / 1.25 = 0.8; pct 0
			// gives 1 and changes nothing.
			return new IdleNum(1.0 + (double)this.pct / 100.0);
		}
	}
}
