namespace Miraren.TravellersCafe.Template
{
    public class FairyUnitData : UnitData
    {
        public enum Rarity
        {
            None,
            Common,
            Rare,
            Epic,
            COMMON = Common,
            RARE = Rare,
            EPIC = Epic,
        }

        public FairyUnitData(string templateId, float movespeed, string buffId) : base(templateId, movespeed, false, buffId)
        {
        }
    }
}
