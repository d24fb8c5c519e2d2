namespace Miraren.AdorableGarden.Model
{
    public partial class CoreGame
    {
        /// <summary>
        /// Whether a unit of the template is in this game now (e.g. a visiting trainer or guest).
        /// </summary>
        public bool IsHaveUnitByTemplateId(string templateId) => GetUnitIdByTemplateId(templateId) >= 0;
    }
}
