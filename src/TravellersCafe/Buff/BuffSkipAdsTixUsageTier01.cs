/*
 * First ad-skip ticket tier: one extra drop of one ticket at a chance of 10 percent.
 */
using Miraren.TravellersCafe.Model;
using Miraren.Util;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSkipAdsTixUsageTier01 : BuffSkipAdsTixUsageBase
    {
        public BuffSkipAdsTixUsageTier01()
            : base(
                  extraDropTimes: 1,
                  chance: 10
            )
        { }
    }
}
