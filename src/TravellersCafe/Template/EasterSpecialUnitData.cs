namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The easter special guest's template; the summer event checks by this class whether it is unlocked (its key is the template id).
    /// </summary>
    public class EasterSpecialUnitData : SpecialUnitData
    {
        public const string k_key = nameof(EasterSpecialUnitData);

        public EasterSpecialUnitData(float movespeed, string buffId) : base(k_key, movespeed, buffId)
        {
        }
    }
}
