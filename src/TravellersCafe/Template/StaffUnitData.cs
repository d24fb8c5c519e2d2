namespace Miraren.TravellersCafe.Template
{
    public class StaffUnitData : UnitData
    {
        public StaffUnitData(string templateId, float movespeed, string buffId) : base(templateId, movespeed, false, buffId)
        {
        }
    }
}
