using I2.Loc;

namespace Miraren
{
    /// <summary>
    /// A localised text with parameters: the term is translated when the text is read (a text that is no
    /// term reads as itself), then its {0}, {1} ... are filled with the parameters.
    /// </summary>
    public class StringParamLoc
    {
        public string term;
        public object[] parameters;

        public StringParamLoc(string term, params object[] parameters)
        {
            this.term = term;
            this.parameters = parameters;
        }

        public override string ToString()
        {
            if (term == null)
            {
                return null;
            }
            string text = LocalizationManager.GetTranslation(term);
            if (string.IsNullOrEmpty(text))
            {
                text = term;
            }
            return parameters == null || parameters.Length == 0 ? text : string.Format(text, parameters);
        }

        public static implicit operator string(StringParamLoc loc)
        {
            return loc?.ToString();
        }

        public static implicit operator StringParamLoc(string text)
        {
            return text == null ? null : new StringParamLoc(text);
        }
    }
}
