/*
 * First gem tier: one extra drop at a chance of 10 percent, shown as 5 gems in total.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Util;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffGemsUsageTier01 : BuffGemsUsageBase
    {
        public BuffGemsUsageTier01()
            : base(
                extraDropTimes: 1,
                chance: 10
            )
        { }
    }
}
