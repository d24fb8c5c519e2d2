/*
 * Restricts the extra-tips buff to items whose properties include the USABLE flag, and passes
 * false as the base's fourth constructor argument for every subclass.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Buff
{
    public abstract class BuffExtraTipsUsageBase: BuffExtraTipsBase
    {
        public BuffExtraTipsUsageBase(int extraDropTimes, int chance, int cdSec)
            : base(extraDropTimes, chance, cdSec, false)
        {
        }

        protected override bool IsTargetItemProperty(Item.ItemProperty prop)
        {
            return (prop & Item.ItemProperty.USABLE) > 0;
        }
    }
}
