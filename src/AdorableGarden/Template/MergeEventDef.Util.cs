namespace Miraren.AdorableGarden.Template
{
    public partial class MergeEventDef
    {
        /// <summary>
        /// The energy the player recharges up to during the event.
        /// </summary>
        public int maxEnergy;
        /// <summary>
        /// The seconds one point of energy takes to recharge.
        /// </summary>
        public long secPerEnergy;
    }
}
