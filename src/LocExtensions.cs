using I2.Loc;

namespace Miraren
{
    // In the framework's namespace, so that every game file reads a term's text with "term".Loc().
    public static class LocExtensions
    {
        /// <summary>
        /// The term's text in the current language (the term's own name when it has none).
        /// </summary>
        public static string Loc(this string term)
        {
            return LocalizationManager.GetTranslation(term);
        }
    }
}
