namespace Miraren.TravellersCafe.EventsData
{
    public partial class ModelEventLoginRewardClaimedData
    {
        /// <summary>
        /// The day of the calendar that was claimed (the view's name for claimIndex).
        /// </summary>
        public int rewardIndex
        {
            get { return claimIndex; }
            set { claimIndex = value; }
        }
    }
}
