namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The fairy Yang's template; the stories name it by this class (its key is the template id).
    /// </summary>
    public class YangFairyUnitData : FairyUnitData
    {
        public const string k_key = nameof(YangFairyUnitData);

        public YangFairyUnitData(float movespeed, string buffId, Rarity rarity, long starsReq) : base(k_key, movespeed, buffId, rarity, starsReq)
        {
        }
    }
}
