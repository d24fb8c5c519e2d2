namespace Miraren
{
    public partial class PlayerStatsManager
    {
        /// <summary>
        /// How many seconds of offline gold the garden gathers at most.
        /// </summary>
        public long GetMaxAFKRewardsSec() => AdorableGarden.Model.GardenGameExt.GetMaxAFKRewardsSec(this);
    }
}
