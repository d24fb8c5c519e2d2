namespace Miraren.TravellersCafe.Template
{
    public class PetUnitData : UnitData
    {
        public enum PetMoveMode
        {
            Walk,
            Swim,
        }

        public PetUnitData(string templateId, float movespeed, string buffId) : base(templateId, movespeed, false, buffId)
        {
        }
    }
}
