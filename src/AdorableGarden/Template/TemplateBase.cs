using System.Collections.Generic;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Base of the garden's templates: each is registered under its templateId, so the lookups by
    /// id find it.
    /// </summary>
    public abstract class TemplateBase<T> : TemplateObject where T : TemplateBase<T>
    {
        private static readonly Dictionary<string, T> templatesById = new Dictionary<string, T>();

        public static void Register(T template)
        {
            templatesById[template.templateId] = template;
        }

        /// <summary>
        /// Every registered template, for lookups by something other than the id.
        /// </summary>
        protected static IEnumerable<T> All { get { return templatesById.Values; } }

        protected static T Find(string templateId)
        {
            T template;
            return templateId != null && templatesById.TryGetValue(templateId, out template) ? template : null;
        }
    }
}
