using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One idle stat: a base value times the product of the multipliers applied to it.
    /// </summary>
    public class IdleStat
    {
        public IdleNum baseValue = IdleNum.zero;
        public IdleNum mul = IdleNum.one;

        public IdleNum GetValue()
        {
            return baseValue * mul;
        }
    }
}
