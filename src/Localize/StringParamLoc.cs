namespace Miraren.Localize
{
    /// <summary>
    /// The framework's localized text with parameters, under the name the garden files qualify it with.
    /// </summary>
    public class StringParamLoc : Miraren.StringParamLoc
    {
        public StringParamLoc(string term, params object[] parameters) : base(term, parameters)
        {
        }
    }
}
