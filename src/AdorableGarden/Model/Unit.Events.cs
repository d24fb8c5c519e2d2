/*
 * Exposes the unit's templateId field through a method.
 */
namespace Miraren.AdorableGarden.Model
{
    public partial class Unit
    {
        public string GetTemplateId() => templateId;
    }
}
