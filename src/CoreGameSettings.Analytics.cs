namespace Miraren
{
    public partial class CoreGameSettings
    {
        /// <summary>
        /// The tutorial whose completion ends the first-time basics (FTUE): the analytics report it, and the
        /// quests, offers and special guests wait for it.
        /// </summary>
        public string lastBasicTutorialId = "FirstClaimTruck";
    }
}
