namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The summer special guest's template; the summer event's dialog names it by this class (its key is the template id).
    /// </summary>
    public class SummerSpecialUnitData : SpecialUnitData
    {
        public const string k_key = nameof(SummerSpecialUnitData);

        public SummerSpecialUnitData(float movespeed, string buffId) : base(k_key, movespeed, buffId)
        {
        }
    }
}
