/*
 * Doubles food per second on activation and multiplies it by one half on deactivation, so a
 * matched pair leaves the stat where it started.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.AI;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Buff
{
    public class BuffPermaX2 : Buff
    {
        private const int MUL = 2;

        public override BuffAddProperty GetBuffAddProperty()
        {
            return BuffAddProperty.Replace;
        }

        public override void OnBuffActivate(LogicContext context)
        {
            ((GardenLogicContext)context).Game.idleStatsManager.Multiply(IdleStatsType.FoodPerSec, new IdleNum(2.0));
        }

        public override void OnBuffDeactivate(LogicContext context)
        {
            ((GardenLogicContext)context).Game.idleStatsManager.Multiply(IdleStatsType.FoodPerSec, IdleNum.one / new IdleNum(2.0));
        }
    }
}
