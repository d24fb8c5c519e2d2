/*
 * First spade tier: one extra drop of one spade at a chance of 10 percent.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Util;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSpadeUsageTier01 : BuffSpadesUsageBase
    {
        public BuffSpadeUsageTier01()
            : base(
                extraDropTimes: 1,
                chance: 10
            )
        { }
    }
}
