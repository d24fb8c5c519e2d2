namespace Miraren.BattlePop.Localize
{
    /// <summary>
    /// The framework's localized text with parameters, under the name some cafe files qualify it with.
    /// </summary>
    public class StringParamLoc : Miraren.StringParamLoc
    {
        public StringParamLoc(string term, params object[] parameters) : base(term, parameters)
        {
        }
    }
}
