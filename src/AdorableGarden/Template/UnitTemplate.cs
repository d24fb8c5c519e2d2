namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a kind of unit; subclasses are the unit families.
    /// </summary>
    public class UnitTemplate : TemplateBase<UnitTemplate>
    {
        public static UnitTemplate GetUnitById(string templateId)
        {
            return Find(templateId);
        }
    }

    public class BearGuestUnitTemplate : UnitTemplate
    {
    }
}
