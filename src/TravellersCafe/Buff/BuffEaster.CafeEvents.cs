namespace Miraren.TravellersCafe.Buff
{
    public partial class BuffEaster
    {
        /// <summary>
        /// The Easter mini-game a clicked guest plays; its name keys the tutorial and pause locks held while it runs.
        /// </summary>
        const string Game = "Game";
    }
}
