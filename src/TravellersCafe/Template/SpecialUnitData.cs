namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A special guest's template: it visits (never as a plain guest) once its unlock requirements are met.
    /// </summary>
    public class SpecialUnitData : UnitData
    {
        public LootData.Chest[] unlockRequirements;

        public SpecialUnitData(string templateId, float movespeed, string buffId) : base(templateId, movespeed, false, buffId)
        {
        }
    }
}
