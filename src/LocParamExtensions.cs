namespace Miraren
{
    // In the framework's namespace, beside "term".Loc(), so that every game file can fill an already
    // localised text's {0}, {1} ... with "term".Loc().PostSetParams(...).
    public static class LocParamExtensions
    {
        /// <summary>
        /// The localised text with its {0}, {1} ... filled with the parameters, as StringParamLoc fills them.
        /// </summary>
        public static string PostSetParams(this string text, params object[] parameters)
        {
            if (text == null || parameters == null || parameters.Length == 0)
            {
                return text;
            }
            return string.Format(text, parameters);
        }
    }
}
