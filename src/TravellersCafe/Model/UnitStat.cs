using FixMath.NET;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A unit's stat (its move speed): the template's value times a multiplier that buffs and tutorials raise and
    /// lower.
    /// </summary>
    public class UnitStat
    {
        public Fix64 baseValue;
        public Fix64 mul = Fix64.One;

        public UnitStat(float baseValue)
        {
            this.baseValue = (Fix64)(double)baseValue;
        }

        public float Value
        {
            get { return (float)(double)(baseValue * mul); }
        }
    }
}
