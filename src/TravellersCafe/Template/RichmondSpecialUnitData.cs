namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// Richmond, the special guest the chapter stories introduce; k_key and Id are its template id.
    /// </summary>
    public class RichmondSpecialUnitData : SpecialUnitData
    {
        public const string k_key = nameof(RichmondSpecialUnitData);
        public const string Id = k_key;

        public RichmondSpecialUnitData(float movespeed, string buffId) : base(k_key, movespeed, buffId)
        {
        }
    }
}
