namespace Miraren.TravellersCafe.Template
{
    public class GuestUnitData : UnitData
    {
        public GuestUnitData(string templateId, float movespeed, int guestIndex) : base(templateId, movespeed, true)
        {
            this.guestIndex = guestIndex;
        }
    }
}
