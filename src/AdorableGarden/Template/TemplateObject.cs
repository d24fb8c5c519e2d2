namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A definition known by its templateId.
    /// </summary>
    public abstract class TemplateObject
    {
        public string templateId;
    }
}
